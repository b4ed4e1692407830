/*
 * Moves the object in a straight line from initPos to endPos over 5 s, waits 2.2 s, then snaps
 * back and repeats; the loop restarts whenever the object is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class DesertBall : MonoBehaviour {

	public Transform initPos;
	public Transform endPos;

	private Transform mTrans;
	private Tweener moveTween;

	void Awake()
	{
		mTrans = GetComponent<Transform>();
	}

	public void move()
	{
		moveTween.Kill();

		mTrans.position = initPos.position;
		moveTween = mTrans.DOMove(endPos.position, 5f).SetEase(Ease.Linear).OnComplete(endMove);
	}

	public void endMove()
	{
		Invoke("move", 2.2f);
	}

	void OnEnable()
	{
		move();
	}
}
