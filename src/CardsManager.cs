/*
 * Keeps one active card, cCard, chosen from five per-base cards, and each frame moves the glow and
 * shine objects onto it. Spell drawing and clearing are passed on to cCard. A looping DOTween
 * bounce is started on the cards container in Awake and can be paused and resumed later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CardsManager : MonoBehaviour 
{
	[Header ("Card Glow")]
	public GameObject cardGlow;
	public GameObject cardShine;

	public static CardsManager Ins;

	public List<GameObject> cardList;

	public Card cardBase4;
	public Card cardBase5;
	public Card cardBase6;
	public Card cardBase7;
	public Card cardBase8;

	public Card cCard;
	public Card cCard_old;

	Tweener cardTween;
	private Vector3 cardTweenPos;
	public GameObject cardsContainer;

	void Awake()
	{
		Ins = this;

		cardTweenPos = cardsContainer.transform.position;
		cardTweenPos.y += 0.15f;

		startBounce ();
	}

	void Update()
	{
		if (cCard != null) 
		{
			Vector3 v = cCard.transform.position;
			// The glow and shine sit 0.1 further along z than the card, at the same x and y.
			v.z = cCard.transform.position.z + 0.1f;
			cardGlow.transform.position = v;
			cardShine.transform.position = v;
		}
	}

	public void setCard(int _base)
	{
		if(LevelManager.Ins.isDecreasingSS)
		{
			return;
		}

		if(SSManager.Ins.isActive())
		{
			return;
		}

		for (int i = 0; i < cardList.Count; i++) 
		{
			cardList [i].SetActive (false);
		}

		// Base ids 1 to 5 choose the cards for bases 4 to 8, so 3 gives cardBase6; any other id
		// keeps the previous cCard.
		switch(_base)
		{
			case 1:
				cCard = cardBase4;
				break;
			case 2:
				cCard = cardBase5;
				break;
			case 3:
				cCard = cardBase6;
				break;
			case 4:
				cCard = cardBase7;
				break;
			case 5:
				cCard = cardBase8;
				break;
		}
		cCard.gameObject.SetActive (true);
	}

	public void setCardSpeel(int[] _spell)
	{
		// The sound plays before the SS check, so it is heard even when the spell is not drawn.
		SoundFX.Ins.Play (SoundFX.Ins.newSpell);

		if(SSManager.Ins.isActive())
		{
			return;
		}

		cCard.drawSpell(_spell);
	}

	public void cleanCardSpeel()
	{
		if(!cCard)
		{
			return;
		}

		cCard.clearSpell();
	}

	public void setNormalCard()
	{
		cCard.clearSpell();
		cCard.setNormalCard ();
	}

	public void setCardSs()
	{
		cCard.clearSpell();
		cCard.setSSCards ();
	}

	bool bounceStarted = false;

	public void startBounce()
	{
		// The flag stops a second call from starting a second tween on the same container.
		if(bounceStarted)
		{
			return;
		}

		bounceStarted = true;
		// The container moves 0.15 up over 0.5 s and back, with infinite yoyo loops (-1).
		cardTween = cardsContainer.transform.DOMove(cardTweenPos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}

	public void pauseBounce()
	{
		// cardTween is set only through startBounce, which Awake calls.
		cardTween.Pause();
	}

	public void unpauseBounce()
	{
		cardTween.Play();
	}
}
