/*
 * Runs the defence event in a fight. checkForDefenceEvent decides by chance whether one starts;
 * startDefenceEvent resets the state and slides a label in and out with DOTween, and when the
 * label leaves the tap mechanic begins: each tap raises a fill bar by a fixed step, and the last
 * tap flashes the ring and reports success to LevelManager after 0.3 seconds. startPointAnim is a
 * separate Invoke loop that shows the spell dots node by node. The time limit comes from per-level
 * values that DataSC loads from CSV.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Defence_M : MonoBehaviour {

	public static Defence_M Ins = null;


	[Header("Tap mechanic elements")]
	public Transform tapButtonPos;
	public UnityEngine.UI.Image tapHand;
	public bool tapHandOn;
	public GameObject tapButton;
	public GameObject fillSprite;
	public int tapsIter;
	public Transform tapFillInitPos;
	public Transform tapFillFinalPos;
	public float tapFillIncrements = 0f;


	[Header("Num labels")]
	public List<TMPro.TextMeshPro> numLabelList;


	[Header("Defence Dot")]
	public GameObject defenceDotGlow;
	public GameObject defenceDot;

	[Header("Label Anim Pos")]
	public Transform defLabelInit;
	public Transform defLabelEndFirst;
	public Transform defLabelEnd;

	[Space( 20f )]
	public UnityEngine.UI.Image defenceLabel;

	public bool isDefending;
	public bool isDefendingInBoss;

	public Animator shieldAnim;

	public Tweener labelTween;

	public int defenceCount;

	private List<GameObject> spellDotList;
	public int dotsIter;
	public int dotsAnimCount;

	private bool countStarted = false;
	private bool canDecreaseTime = false;

	public bool blockDefenceCardFlip;

	private int currentVertex = 0;

	private float fadeTime = 0.8f;

	public static bool tutoViewed;
	public bool isTutoActive;

	public bool canShowTuto = false;

	// Times
	public float defenceTime;
	public float defenceTime_Base4;
	public float defenceTime_Base5;
	public float defenceTime_Base6;
	public float defenceTime_Base7;
	public float defenceTime_Base8;

	public float invokeWait = 0.5f;
	public float invokeLongWait = 1f;

	public int defenceMaxLines;

	public int tapsToFill = 1;


	public float tapReviveTime = 3000;


	void Awake() {
		
		Ins = this;

		spellDotList = new List<GameObject> ();

		tapReviveTime = GeneralData.TAP_TO_REVIVE_INIT_TIME;
	}

	public void startReviveMechanic (float time) {

	}

	public void handBlink () {
		if (tapHandOn) {
			tapHand.color = new Color (255, 255, 255, 0);
		} else {
			tapHand.color = new Color (255, 255, 255, 255);
		}

		tapHandOn = !tapHandOn;
	}

	public void setDefenceTime () {

		// Levels 0 and 1 both use the base-4 time, levels 2 to 5 the base-5 to base-8 times; any
		// other level keeps the last value.
		switch (Game.c_Level) 
		{

			case 0:
				
				defenceTime = defenceTime_Base4;

				break;


			case 1:

				defenceTime = defenceTime_Base4;

				break;

			case 2:

				defenceTime = defenceTime_Base5;

				break;

			case 3:

				defenceTime = defenceTime_Base6;

				break;

			case 4:

				defenceTime = defenceTime_Base7;

				break;

			case 5:

				defenceTime = defenceTime_Base8;

				break;


		}

		Debug_M.Log ("Defence Time: " + defenceTime);
	}

	public void initTapDefence() {

		// In the tutorial the hand blinks every 0.2 seconds and no timer is started, so the player
		// is not timed.
		if (TutorialManager.Ins.canShowDefenceTuto ()) {
			tapHand.gameObject.SetActive (true);
			InvokeRepeating ("handBlink", 0f, 0.2f);
		}

		canDecreaseTime = false;
		countStarted = true;

		// Let player time to get start
		if (!TutorialManager.Ins.canShowDefenceTuto ()) {
			setDefenceTime ();
			LevelManager.Ins.startSpellTime (defenceTime);
		}



		tapButton.transform.position = tapButtonPos.position;
		tapButton.SetActive (true);

		fillSprite.transform.position = tapFillInitPos.transform.position;
		fillSprite.SetActive (true);

		// Step per tap: the fill distance split into tapsToFill parts. Example: from y 0 to y 3
		// with 3 taps gives 1 per tap.
		tapFillIncrements = (tapFillFinalPos.transform.position.y - tapFillInitPos.transform.position.y) / tapsToFill;
	}


	public void onTapButtonClick () {
		

		tapsIter++;

		// The final tap does not raise the bar; with 3 taps to fill, two taps lift it to y 2 and
		// the third ends the event.
		if (tapsIter >= tapsToFill) {

			// Buff revive tap time
			tapReviveTime -= tapReviveTime * GeneralData.TAP_TO_REVIVE_DECREASE_PERCENT;

			// Each success takes a percent of the current value, so 3000 at 0.1 becomes 2700, then
			// 2430; the clamp keeps it from going below 0.
			if (tapReviveTime <= 0) {
				tapReviveTime = 0;
			}

			tapButton.SetActive (false);
			fillSprite.SetActive (false);

			tapHand.gameObject.SetActive (false);
			CancelInvoke ("handBlink");

			tapsIter = 0;

			RingMngr.Ins.flash ();

			Invoke ("defenceSuccesDelay", 0.3f);

		} else {

			SoundFX.Ins.PlayGuiSnd ();

			increaseTapBar ();
		}


	}

	public void defenceSuccesDelay() {

		
		LevelManager.Ins.defenceSucces ();

	}

	public void increaseTapBar () {

		Vector3 actualPos = fillSprite.transform.position;

		actualPos.y = actualPos.y + tapFillIncrements;

		fillSprite.transform.position = actualPos;


	}

	public void reset () {

		defenceCount = 0;

		dotsIter = 0;
		dotsAnimCount = 0;

		countStarted = false;
		canDecreaseTime = false;

		defenceDotGlow.SetActive (false);
		defenceDot.SetActive (false);

		tapButton.SetActive (false);
		fillSprite.SetActive (false);

		tapHand.gameObject.SetActive (false);
		CancelInvoke ("handBlink");

		tapsIter = 0;
		
	}

	public bool checkForDefenceEvent () 
	{

		// If SS mech is active, return
		if (SSManager.Ins.isActive ()) {
			return false;
		}

		defenceCount++;

		// reset zeroes defenceCount, so the first counted call after it never starts a defence;
		// calls while SS is active are not counted.
		if (defenceCount <= 1) {
			return false;
		}

		// Random.Range with integers excludes the top, giving 0 to 100, so a rate R in that range
		// succeeds with chance (R+1)/101; 20 gives 21 in 101. The test flag forces a defence.
		if (Random.Range (0, 101) <= GeneralData.DEFENCE_BOSS_APPEAR_RATE || TestConfig.Ins.alwaysDefend) {
			
			isDefendingInBoss = true;
			isDefending = true;

			blockDefenceCardFlip = true;

			return true;
		}

		return false;
	}

	public void startDefenceEvent () {

		reset ();

		labelGoToInitPos ();
	}

	public void labelGoToInitPos () {

		// Hide all spell dots
		BaseManager.Ins.hideSpellDots ();

		defenceLabel.gameObject.transform.position = defLabelInit.position;

		// Makes the label fully opaque at once, undoing the fade of the previous exit.
		defenceLabel.DOFade (1, 0f);
		defenceLabel.gameObject.SetActive (true);
		labelTween = defenceLabel.transform
			.DOMove (defLabelEndFirst.position, 0.3f)
			.OnComplete (labelMovementWait);

		// The exit is timed from here, not from the tween end: 0.8 seconds after the 0.3-second
		// entry starts, leaving 0.5 seconds after the flash and sound.
		Invoke ("labelGoToExitPos", 0.8f);
	}

	public void labelMovementWait() {

		// Play sfx
		SoundFX.Ins.Play(SoundFX.Ins.defenseAnnounce);

		// flash affect
		UxManager.Ins.activateScreenFlash();
	}

	public void labelGoToExitPos () {

		labelTween = defenceLabel.transform
			.DOMove (defLabelEnd.position, 0.4f)
			.OnComplete (onLabelComplete);

		defenceLabel.DOFade (0, 0.4f);
	}

	public void onLabelComplete () {

		// label is out, show tap labels
		defenceLabel.gameObject.SetActive (false);

		// Init mechanic for showing points
		initTapDefence ();

		RingMngr.Ins.setNormal ();

	}

	public void onDefenceSuccess () {

		// Set tutorial viewed
		DataManager.Ins.saveIntValue (DataManager.KEY_DEFENCE_TUTO_VIEWED, 1);

		defenceLabel.gameObject.SetActive (false);

		CancelInvoke ("startPointAnim");

	}

	/// <summary>
	/// Clears the tap UI and both defending flags; onDefenceSuccess leaves the flags as they are.
	/// </summary>
	public void onDefenceFail () {

		CancelInvoke ("startPointAnim");

		defenceLabel.gameObject.SetActive (false);

		tapButton.SetActive (false);
		fillSprite.SetActive (false);

		tapHand.gameObject.SetActive (false);
		CancelInvoke ("handBlink");

		tapsIter = 0;


		isDefending = false;
		isDefendingInBoss = false;

	}



	/// <summary>
	/// Self-rescheduling loop: each call shows the dot of the next node in mValidNodes, whose
	/// values are 1-based indices into spellDotList, then calls itself again after invokeWait, or
	/// invokeLongWait after the last node. It stops only through CancelInvoke or the tutorial
	/// return below.
	/// </summary>
	public void startPointAnim () {

		// Avoid getting stuck
		if (dotsAnimCount > LevelManager.Ins.mValidNodes.Length && !countStarted) {
			canDecreaseTime = true;
		}

		// First time defence starts counting after animation.
		if (canDecreaseTime && !TutorialManager.Ins.canShowDefenceTuto ()) {
				
			canDecreaseTime = false;
			countStarted = true;

			setDefenceTime ();

			// Let player time to get start
			LevelManager.Ins.startSpellTime (defenceTime);
		}


		// Hide all spell dots
		BaseManager.Ins.hideSpellDots ();

		defenceDotGlow.SetActive (false);
		defenceDot.SetActive (false);

		// The first node uses the separate glowing dot; later nodes light their own entries of
		// spellDotList.
		if (dotsIter == 0) {

			// Set tutorial
			if (TutorialManager.Ins.canShowDefenceTuto () && canShowTuto) {
				
				TutorialManager.Ins.fadeHandEntrance ();
				canShowTuto = false;

				// Returns without scheduling another call, so the loop halts until something calls
				// startPointAnim again.
				return;

			}

			defenceDot.transform.position =  spellDotList[(LevelManager.Ins.mValidNodes [dotsIter] - 1)].transform.position;

			defenceDotGlow.transform.position =  spellDotList[(LevelManager.Ins.mValidNodes [dotsIter] - 1)].transform.position;

			defenceDot.SetActive (true);

			defenceDotGlow.SetActive (true);
			defenceDotGlow.GetComponent <Animator> ().Play ("Dot");

			SoundFX.Ins.Play (SoundFX.Ins.newSpell);

		} else {
			spellDotList[(LevelManager.Ins.mValidNodes [dotsIter] - 1)].SetActive (true);
			spellDotList[(LevelManager.Ins.mValidNodes [dotsIter] - 1)].GetComponent <SpriteRenderer> ().color = BaseManager.Ins.colorAlphaFull;

			// Play dot creation sfx
			SoundFX.Ins.Play (SoundFX.Ins.newSpell);
		}





		if (TutorialManager.Ins.canShowDefenceTuto ()) {
			numLabelList[dotsIter].DOFade(1, 0.2f);
		}


		dotsIter = dotsIter + 1;
		dotsAnimCount = dotsAnimCount + 1;

		float waitTime = invokeWait;


		// After the last node the index wraps to 0, a cleanup hides the dots after invokeWait, and
		// drawing unlocks, in the tutorial only once gesAnimCounter exceeds 2.
		if (dotsIter >= LevelManager.Ins.mValidNodes.Length) {
			
			Invoke ("cleanAfterShowAll", invokeWait);

			waitTime = invokeLongWait;
			dotsIter = 0;

			// Set tutorial
			if (TutorialManager.Ins.canShowDefenceTuto ()) {

				// count the max vertex defence lines to activate the player input
				if (TutorialManager.Ins.gesAnimCounter > 2) {
					LevelManager.Ins.blockDrawArea = false;
				}
				
			} else {
				LevelManager.Ins.blockDrawArea = false;
			}

			canShowTuto = true;
		}

		Invoke ("startPointAnim", waitTime);


	}

	public void cleanAfterShowAll () {

		// Hide all spell dots
		BaseManager.Ins.hideSpellDots ();

		defenceDotGlow.SetActive (false);
		defenceDot.SetActive (false);
	}

	/// <summary>
	/// Unlike cleanAfterShowAll, this also stops the dot loop.
	/// </summary>
	public void cancelAnim () {

		// Hide all spell dots
		BaseManager.Ins.hideSpellDots ();

		defenceDotGlow.SetActive (false);
		defenceDot.SetActive (false);

		CancelInvoke ("startPointAnim");

	}


}
