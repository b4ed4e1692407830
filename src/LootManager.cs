using UnityEngine;

/// <summary>
/// Set while a gem or gold label counts up, so the menu leaves that label alone.
/// </summary>
public class LootManager : MonoBehaviour {

	public static LootManager Ins;

	public bool isIncrementingGold;

	void Awake(){
		Ins = this;
	}
}
