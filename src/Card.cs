/*
 * Draws a spell path over a card with a LineRenderer and flips the card with an Animator.
 * drawSpell only stores the path as 1-based vertex indices, and Update redraws those points every
 * frame unless a defence is in progress, in which case everything is cleared. flipCard turns the
 * animator on. flipEnd turns it off, restores the sprite, asks LevelManager for a new shape and
 * sends the resulting nodes back through CardsManager.setCardSpeel into drawSpell. drawSpell drops
 * any path while the animator is enabled, so a path only sticks after flipEnd has turned the
 * animator off.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Card : MonoBehaviour 
{
	[Header ("Elements")]
	public Sprite cardSprite;

	public Sprite ssCardSprite;

	public Animator mAnim;

	[Header ("Line Renderer")]
	public LineRenderer lineR;
	public Color lineRColor;
	public List<Transform> vertexPosList;
    
	[Header ("Lines")]
	public List<GameObject> lineList;

	[Header ("Values")]
	public List<LinePoints> linePointsList;
	LinePoints currentPoints;

	SpriteRenderer mSpriteR;
	public bool wasSsActive = false;

	int[] lineRendererPos;
	float flipMediumSpeed = 1.2f;

	void Start () 
	{
		mSpriteR = GetComponent<SpriteRenderer>();

		currentPoints = new LinePoints();

		mAnim.speed = flipMediumSpeed;
	}

	void Update () 
	{
		if(Defence_M.Ins.isDefending)
		{
			clearSpell();
		}
		else
		{
			drawSpellLineRenderer();
		}
	}

	public void drawSpell(int[] _list)
	{
		clearSpell();

		// During a flip the path is dropped, because clearSpell above has already reset it.
		if(mAnim.enabled)
		{
			return;
		}

		if (_list == null) 
		{
			return;
		}

        // The array is kept as given, not copied, and is read again on every Update until
        // clearSpell nulls it.
        lineRendererPos = _list;
	}

	public void drawSpellLineRenderer()
	{
		if (lineRendererPos == null) 
		{
			return;
		}


		lineR.startColor = lineRColor;
		lineR.endColor = lineRColor;
		lineR.positionCount = lineRendererPos.Length;

		Vector3[] posList = new Vector3[lineRendererPos.Length];
		for (int i = 0; i < lineRendererPos.Length; i++) 
		{
			// Indices are 1-based, so each value must lie between 1 and vertexPosList.Count; a
			// path of {1,3,2} gives three points at vertices 0, 2 and 1.
			posList [i] = vertexPosList[lineRendererPos [i]-1].position;
		}
		lineR.SetPositions (posList);
	}

	public void clearSpell()
	{
		lineR.positionCount = 0;
		lineRendererPos = null;
		
		for (int i = 0; i < lineList.Count; i++) 
		{
			lineList[i].SetActive(false);
		}
	}

	public void flipCard()
	{
		CardsManager.Ins.cardGlow.SetActive (false);

		// The flip plays at 1.2 only while the enemy is still moving and SS is off; in every other
		// case it plays faster, at 1.5.
		if(LevelManager.Ins.currentEnemy.isGoingToPos && !SSManager.Ins.isActive())
		{
			mAnim.speed = flipMediumSpeed;
		}
		else
		{
			mAnim.speed = 1.5f;
		}

		clearSpell();
		mAnim.enabled = true;
	}

	public void flipEnd()
	{
		clearSpell();

		if(Defence_M.Ins.blockDefenceCardFlip)
		{
			return;
		}

		// Each early return leaves the animator running and the glow hidden, so the card stays
		// mid-flip.
		if(LevelManager.Ins.currentEnemy.isGoingToPos)
		{
			return;
		}

		if(SSManager.Ins.isActive())
		{
			return;
		}

		CardsManager.Ins.cardGlow.SetActive (true);
		mAnim.enabled = false;
		mSpriteR.sprite = cardSprite;

		if (wasSsActive) 
		{
			wasSsActive = false;
			clearSpell();
		}

		LevelManager.Ins.setShapeToDraw ();
		LevelManager.Ins.checkTutorial ();

		// This call comes after mAnim.enabled is set to false, which lets drawSpell accept the new
		// path.
		CardsManager.Ins.setCardSpeel (LevelManager.Ins.mValidNodes);
	}

	public void setNormalCard()
	{
		if (!mSpriteR) 
		{
			return;
		}
		mSpriteR.sprite = cardSprite;
	}

	public void setSSCards()
	{
		if(!mSpriteR)
		{
			return;
		}

		mSpriteR.sprite = ssCardSprite;
		flipCard ();
	}

	/// <summary>
	/// Serializable so that Unity shows linePointsList in the inspector.
	/// </summary>
	[Serializable]
	public class LinePoints
	{
		public int a;
		public int b;
	}
}
