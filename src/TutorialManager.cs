/*
 * Runs two looping level-one tutorial animations, one for gestures and one for the SS move. Each
 * is a chain of DOTween tweens and Invoke calls in which each step's OnComplete starts the next.
 * All chain steps share the tweensKilled flag: killTweens sets it and stops running tweens and
 * scheduled Invokes, and every step returns early while it is set, so a stopped loop does not
 * restart itself. The is...Active flags say which animation is running now. The was...Active flags
 * outlive checkTutoEnd, so that checkTutoFinish can later record the tutorial as viewed through
 * DataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Ins = null;

    public GameObject tutoriaObj;

    [Header("General elements")]
    public SpriteRenderer fadePanel;
    public float fadeAmount;

    [Header("Gesture Tutorial")]
    public SpriteRenderer hand;
    public SpriteRenderer lineA;
    public SpriteRenderer lineB;
    public int gesAnimCounter;
    public bool gestTutoIntroEnded;
    public List<GameObject> elementsToHide;

    [Header("Gesture Tutorial positions")]
    public Transform vertexPos_1;
    public Transform vertexPos_2;
    public Transform vertexPos_4;

    [Header("SS Tutorial")]
    public SpriteRenderer circle1;
    public SpriteRenderer circle2;


    [Space(20)]
    bool isTutoActive;
    bool isGestureTutoActive;
    bool isSsTutoActive;

    public bool wasGestureTutoActive;
    public bool wasSsTutoActive;

    public bool tutoBlockAnims;

    Tween handTween;
    Tween lineATween;
    Tween lineBTween;
    Tween circle1Tween;
    Tween circle2Tween;
    Tween fadeTween;

    Color transparentColor;

    bool tweensKilled;

    /// <summary>
    /// The hand and line fades of the gesture tutorial rise to fadeAmount, which
    /// initGestureTutorial sets from this value.
    /// </summary>
    float fadeAmountMedium = 1;
    float fadeAmountComplete = 1;
    float fadeSpeed = 0.25f;
    float moveSpeed = 0.4f;

    /// <summary>
    /// These are static, so they stay set across scene loads for the rest of the session, alongside
    /// the stored DataManager flags.
    /// </summary>
    public static bool s_gestureTutoViewed = false;
    public static bool s_ssTutoViewed = false;


    void Awake()
    {
        Ins = this;
        // Alpha 0 makes any sprite given this color invisible; killTweens uses it to hide the
        // hand, lines and circles at once.
        transparentColor = new Color(255, 255, 255, 0);
    }

    public void onHowToPlayClick()
    {
        About.Ins.hideAbout();

        isGestureTutoActive = false;
        isSsTutoActive = false;

        wasGestureTutoActive = false;
        wasSsTutoActive = false;

        // Writing 0 to both stored flags lets canShowGestureTuto and canShowSsTuto return true
        // again on level 1 when tutorials are enabled.
        DataManager.Ins.saveIntValue(DataManager.KEY_GES_TUTO_VIEWED, 0);
        DataManager.Ins.saveIntValue(DataManager.KEY_SS_TUTO_VIEWED, 0);
        // The stage popup is skipped, so the stage's monsters are drawn here.
        EnemyPool.Ins.generateEnemies();


        // A nonzero iteration value sends the player through character selection, with the
        // iteration reset to 0 and the witch hero picked. With 0 the game loads at once.
        if (CharacterSelection.Ins.getIterVal() != 0)
        {
            About.Ins.howToPlayLaunched = true;
            CharacterSelection.Ins.setIterVal(0);
            Game.c_Hero = Game.H_WITCH;
            CharacterSelection.Ins.backgroundFadeIn();

        }
        else
        {
            MainMenuManager.Ins.loadGame();
        }
    }

    public bool canShowGestureTuto() 
    {
        int viewed = DataManager.Ins.getIntValue(DataManager.KEY_GES_TUTO_VIEWED);


        // All three checks share one rule: the tutorial's stored flag must still be 0, tutorials
        // must be enabled and the current level must be 1. Any other level returns false.
        if (viewed == 0 && DataManager.Ins.isTutoActive() && Game.c_Level == 1)
        {
            return true;
        }
        else {
            return false;
        }
        
    }

    public bool canShowSsTuto() 
    {
        int viewed = DataManager.Ins.getIntValue(DataManager.KEY_SS_TUTO_VIEWED);


        if (viewed == 0 && DataManager.Ins.isTutoActive() && Game.c_Level == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool canShowDefenceTuto()
    {
        int viewed = DataManager.Ins.getIntValue(DataManager.KEY_DEFENCE_TUTO_VIEWED);


        if (viewed == 0 && DataManager.Ins.isTutoActive() && Game.c_Level == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public void initGestureTutorial() {

        // Clears tweensKilled so the chain steps will run. The was flag stays true until
        // checkTutoFinish consumes it.
        gesAnimCounter = 0;
        gestTutoIntroEnded = false;
        isGestureTutoActive = true;
        wasGestureTutoActive = true;
        tweensKilled = false;

        fadeAmount = fadeAmountMedium;

        panelFadeToGestTuto();
    }

    public void checkTutoEnd()
    {
        // Completing the panel fade sets it to its end value and fires its OnComplete, which can
        // schedule an Invoke. killTweens, called next, cancels those Invokes, so the order of
        // these two calls matters.
        fadeTween.Kill(true);
        killTweens();

        if (isGestureTutoActive)
        {
            endGestureTutorial();
        } else if (isSsTutoActive) {
            endSsTutorial();
        }
    }

    public void checkTutoFinish() {
        // Each tutorial that ran since its init is marked completed once, because its was flag is
        // cleared before the completion call.
        if (wasGestureTutoActive) {
            wasGestureTutoActive = false;
            gestureTutoCompleted();
        }
        if (wasSsTutoActive)
        {
            wasSsTutoActive = false;
            ssTutoCompleted();
        }
    }

    public void killTweens()
    {
        tweensKilled = true;
        // These names must match the method names exactly, since Unity finds Invoke targets by
        // string.
        CancelInvoke("fadeGestureTuto");
        CancelInvoke("fadeSSGestureTuto");
        CancelInvoke("defenceDotAnim");
        CancelInvoke("fadeHandEntrance");

        handTween.Kill();
        lineATween.Kill();
        lineBTween.Kill();
        circle1Tween.Kill();
        circle2Tween.Kill();
        fadeTween.Kill();


        // Setting the colors directly hides the sprites at once, since a killed fade leaves them
        // at whatever alpha it had reached.
        hand.color = transparentColor;
        lineA.color = transparentColor;
        lineB.color = transparentColor;
        circle1.color = transparentColor;
        circle2.color = transparentColor;

        for (int i = 0; i < Defence_M.Ins.numLabelList.Count; i++) {
            // A zero-length fade sets each number label's alpha to 0 at once.
            Defence_M.Ins.numLabelList[i].DOFade(0, 0);
        }

    }

    //Gesture Tutorial

    public void panelFadeToGestTuto()
    {
        fadePanel.gameObject.SetActive(true);
        // The panel fades to full alpha over 0.4 s; panelFadeDelay then schedules the next step
        // 0.2 s later.
        fadeTween = fadePanel.DOFade(1, .4f).OnComplete(panelFadeDelay);
    }

    public void defenceDotAnim()
    {
    }

    public void panelFadeDelay()
    {
        // While defending, defenceDotAnim is scheduled instead of the hand entrance.
        if (Defence_M.Ins.isDefending)
        {
            Invoke("defenceDotAnim", 0.2f);
        }
        else {
            Invoke("fadeHandEntrance",  0.2f);
        }
        
    }

    public void fadeHandEntrance()
    {
        // Returning here while the SS tutorial runs is what ends the gesture loop, because
        // replayHideGestureTuto calls back into this method.
        if (isSsTutoActive)
        {
            return;
        }

        tutoriaObj.SetActive(true);
        LevelManager.Ins.blockDrawArea = false;
        isGestureTutoActive = true;
        CardsManager.Ins.cardShine.SetActive(true);
        CardsManager.Ins.cardGlow.SetActive(false);

        if (Defence_M.Ins.isDefending)
        {
            BaseManager.Ins.showSpellDots(LevelManager.Ins.mValidNodes);
        }

        tweensKilled = false;
        // Gesture demo: the hand appears at vertex 1 and moves to vertex 4, line A fades in, the
        // hand moves to vertex 2, line B fades in, and 0.5 s later everything fades out.
        hand.transform.position = vertexPos_1.position;
        handTween = hand.DOFade(fadeAmount, 0.3f).OnComplete(moveHandLineA);
    }

    public void moveHandLineA()
    {
        // This guard, repeated in every step, keeps a chain stopped by killTweens from going on to
        // its next tween.
        if (tweensKilled) {
            return;
        }
        handTween = hand.transform.DOMove(vertexPos_4.position, moveSpeed).OnComplete(showLineA);
    }

    public void showLineA()
    {
        if (tweensKilled) {
            return;
        }
        lineATween = lineA.DOFade(fadeAmount, fadeSpeed).OnComplete(moveHandLineB);
    }

    public void moveHandLineB()
    {
        if (tweensKilled) {
            return;
        }
        handTween = hand.transform.DOMove(vertexPos_2.position, moveSpeed).OnComplete(showLineB);
    }

    public void showLineB() {
        if (tweensKilled) {
            return;
        }
        lineBTween = lineB.DOFade(fadeAmount, fadeSpeed).OnComplete(waitToFade);
    }

    public void waitToFade() {
        if (tweensKilled) {
            return;
        }
        Invoke("fadeGestureTuto", 0.5f);
    }

    public void fadeGestureTuto()
    {
        if (tweensKilled) {
            return;
        }

        // Only line A's fade carries the callback, so the replay starts once per cycle rather than
        // once per faded sprite.
        lineATween = lineA.DOFade(0, fadeSpeed).OnComplete(replayHideGestureTuto);
        lineBTween = lineB.DOFade(0, fadeSpeed);
        handTween = hand.DOFade(0, fadeSpeed);

        if (Defence_M.Ins.isDefending) {
            for (int i = 0; i < Defence_M.Ins.numLabelList.Count; i++)
            {
                Defence_M.Ins.numLabelList[i].DOFade(0, fadeSpeed);
            }
        }
    }

    public void replayHideGestureTuto() {
        if (tweensKilled)
        {
            return;
        }

        // In defence mode the loop does not repeat: canShowTuto is cleared and control passes to
        // startPointAnim.
        if (Defence_M.Ins.isDefending)
        {
            Defence_M.Ins.canShowTuto = false;
            Defence_M.Ins.startPointAnim();
        }
        else {
            fadeHandEntrance();
        }
    }

    public void endGestureTutorial()
    {
        // Returns at once when the gesture tutorial is not running, so a second call does nothing.
        if (!isGestureTutoActive) {
            return;
        }
        killTweens();
        isGestureTutoActive = false;
        LevelManager.Ins.blockDrawArea = false;
        tutoriaObj.SetActive(false);
    }

    /// <summary>
    /// Fades the panel out over 0.2 s, swaps the card shine back to the glow and stores 1, so
    /// canShowGestureTuto returns false afterwards.
    /// </summary>
    public void gestureTutoCompleted()
    {
        isGestureTutoActive = false;
        s_gestureTutoViewed = true;
        fadeTween = fadePanel.DOFade(0, .2f);
        CardsManager.Ins.cardShine.SetActive(false);
        CardsManager.Ins.cardGlow.SetActive(true);
        DataManager.Ins.saveIntValue(DataManager.KEY_GES_TUTO_VIEWED, 1);
    }

    /// <summary>
    /// Lets other code read or set the running flag without the start and stop side effects.
    /// </summary>
    public bool GestureTutoState {
        get { return isGestureTutoActive; }
        set { isGestureTutoActive = value; } 
    }

    //SS TUTORIAL

    public void initSSTutorial() {
        tutoriaObj.SetActive(true);
        // killTweens sets tweensKilled, so the flag has to be cleared after that call or every SS
        // step would return early.
        killTweens();
        tweensKilled = false;
        isSsTutoActive = true;
        wasSsTutoActive = true;

        circle1Tween = circle1.DOFade(1, fadeSpeed);
        // Only circle2's fade continues the chain; both circles use the same duration.
        circle2Tween = circle2.DOFade(1, fadeSpeed).OnComplete(fadeSsHand);
        
    }

    public void fadeSsHand() {
        if (tweensKilled) {
            return;
        }
        // SS demo: the hand appears at vertex 4 and moves to vertex 2, line B fades in, and 0.5 s
        // later everything fades out.
        hand.transform.position = vertexPos_4.position;
        handTween = hand.DOFade(1, 0.5f).OnComplete(moveHandSS);
    }

    public void moveHandSS() {
        if (tweensKilled) {
            return;
        }
        handTween = hand.transform.DOMove(vertexPos_2.position, moveSpeed).OnComplete(showLineSsB);
    }

    public void showLineSsB() {
        if (tweensKilled) {
            return;
        }
        lineBTween = lineB.DOFade(1, fadeSpeed).OnComplete(waitToFadeSS);
    }

    public void waitToFadeSS() {
        if (tweensKilled) {
            return;
        }
        Invoke("fadeSSGestureTuto", 0.5f);
    }

    public void fadeSSGestureTuto() {
        if (tweensKilled) {
            return;
        }

        lineBTween = lineB.DOFade(0, fadeSpeed);
        handTween = hand.DOFade(0, fadeSpeed);
        circle1Tween =circle1.DOFade(0, fadeSpeed);
        // When circle2 finishes fading out, initSSTutorial runs again, so the SS demo loops until
        // endSsTutorial or checkTutoEnd stops it.
        circle2Tween =circle2.DOFade(0, fadeSpeed).OnComplete(initSSTutorial);
    }

    public void endSsTutorial() {
        // Like endGestureTutorial, this does nothing when the SS tutorial is not running.
        if (!isSsTutoActive) {
            return;
        }
        LevelManager.Ins.blockDrawArea = false;
        killTweens();
        isSsTutoActive = false;
        tutoriaObj.SetActive(false);
    }

    /// <summary>
    /// Unlike gestureTutoCompleted, this leaves the fade panel and card effects as they are; only
    /// the flags and the stored viewed value change.
    /// </summary>
    public void ssTutoCompleted() {
        isSsTutoActive = false;
        wasSsTutoActive = false;
        s_ssTutoViewed = true;
        DataManager.Ins.saveIntValue(DataManager.KEY_SS_TUTO_VIEWED, 1);
    }

    public bool SsTutoState {
        get { return isSsTutoActive; }
        set { isSsTutoActive = value; }
    }
    
}
