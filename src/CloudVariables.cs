/*
 * Holds one static Highscore value; Start and Update are empty.
 */
using UnityEngine;

public class CloudVariables : MonoBehaviour 
{
	public static int Highscore { get; set; }

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
