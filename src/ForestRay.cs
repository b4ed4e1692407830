/*
 * When playOnStart is set, plays the "Ray" state on its own Animator one second after Start and
 * after each enable; animEnd waits one second, then enables otherRay and plays "Ray" on it.
 */
using UnityEngine;

public class ForestRay : MonoBehaviour {

	public bool playOnStart;
	public Animator otherRay;

	private Animator mAnim;

	void Start()
	{
		mAnim = GetComponent<Animator>();
		if (playOnStart)
		{
			Invoke("playRay", 1f);
		}
	}

	public void playRay()
	{
		mAnim.Play("Ray");
	}

	public void playAnim()
	{
		otherRay.enabled = true;
		otherRay.Play("Ray");
	}

	public void animEnd()
	{
		Invoke("playAnim", 1f);
	}

	void OnEnable()
	{
		if ( playOnStart  )
		{
			Invoke("playRay", 1f);
		}
	}
}
