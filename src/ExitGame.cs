/*
 * Component whose Start and Update methods are empty, so it adds no behavior.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExitGame : MonoBehaviour {

    void Start () {
		
	}

    void Update () {
		
	}
}
