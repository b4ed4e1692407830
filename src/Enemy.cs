/*
 * MonoBehaviour whose Start and Update methods are empty.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Enemy : MonoBehaviour 
{
	#region Life

	void Start () 
	{
		
	}

	void Update ()
	{
	}

	#endregion
}
