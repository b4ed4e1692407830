using UnityEngine;

/// <summary>
/// Test switches, off in a normal game: oneShootSpell kills with any hit, alwaysDefend makes every
/// boss round a defence event.
/// </summary>
public class TestConfig : MonoBehaviour {

	public static TestConfig Ins;

	public bool oneShootSpell = false;
	public bool alwaysDefend = false;

	void Awake(){
		Ins = this;
	}
}
