/*
 * Passes a message straight on to Unity's Debug.Log.
 */
using UnityEngine;

public class Debug_M
{
	public static void Log(string _msg)
	{
		Debug.Log(_msg);
	}
}
