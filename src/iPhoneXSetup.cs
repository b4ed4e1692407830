/*
 * Moves a fixed set of UI elements to alternate layout positions when the game runs on an iPhone
 * X. Each element is paired with a placeholder Transform placed in the scene, and the element
 * takes that placeholder's world position. This happens on Start, and again whenever
 * SetUpiPhoneXElements is called through the static instance. On other devices nothing is changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXSetup : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their own Start onward; if several
    /// instances exist, each Awake overwrites it and the last one kept wins.
    /// </summary>
    public static iPhoneXSetup Ins;
    [Header("Star Image")]
    public Transform starImg, starImgiPhoneX;
    [Header("Progression Level")]
    public Transform progressionEnemies, progressionEnemiesiPhoneX;
    [Header("Defence")]
    public Transform defenceArea, defenceAreaiPhoneX;
    [Header("Main Menu Top Buttons")]
    public Transform menuTopPosiPhoneX, menuTopPos;
    [Header("Ogre Pixel Label")]
    public Transform ogrePixelLabel, ogrePixelLabelPosiPhoneX;
    [Header("PlayButtons")]
    public Transform result_BackButton, result_BackButtoniPhone;
    public Transform result_playButtons, result_playButtonsUnlocks, result_playButtonsUnlocksGlow, result_playButtonsLeaders, result_playButtonsPlay;
    [Header("PlayButtons")]
    public Transform playButtonsPosiPhoneX;
    public Transform playButtons, playButtonsUnlocks, playButtonsLeaders, playButtonsUnlocksPosiPhoneX, playButtonsLeadersPosiPhoneX, playButtonsPlay, playButtonsPlayPosiPhoneX;
    [Header("Gold")]
    public Transform gold, goldPosiPhoneX;
    [Header("Settings")]
    public Transform settings, settingsPosiPhoneX;
    [Header("Base Junp")]
    public Transform baseJumpButton, baseJumpButtoniPhoneX;
    public RectTransform baseJumpLabel, baseJumpLabeliPhoneX;
    [Header("Level Progresion")]
    public Transform mageImg, mageImgiPhoneX;
    public Transform levelProgPlay, levelProgPlayiPhoneX;
    [Header("Level Progresion")]
    public Transform unlocks_back;
    [Header("Story")]
    public Transform storySkip, storySkipiPhoneX;
    [Header("Pause")]
    public Transform pauseMenu, pauseMenuiPhoneX;
    public Transform pauseBttn, pauseBttniPhoneX;
    [Header("Ingame")]
    public Transform ssBar, ssBariPhoneX;
    public Transform coins, coinsiPhoneX;
    public Transform lifes, lifesiPhoneX;
    [Header("Score")]
    public Transform score, scoreiPhoneX;
    [Header("Continue Menu")]
    public Transform goldContinue, goldContinueiPhoneX;
    [Header("Unlockables")]
    public Transform unlockBttns, unlockBttnsiPhoneX;
    private void Awake()
    {
        Ins = this;
    }
    void Start ()
    {
        SetUpiPhoneXElements();
	}
    /// <summary>
    /// Copies each placeholder's world position onto its element. The targets are fixed, so calling
    /// this again gives the same layout. On a device that is not an iPhone X it only returns and
    /// leaves positions as they are.
    /// </summary>
    public void SetUpiPhoneXElements()
    {
        if (!Game.isIphoneX())
        {
            return;
        }
        // Every Transform used below must be assigned in the inspector; an unassigned one stops
        // the method at that line and leaves the remaining elements in their default places.
        menuTopPos.position = menuTopPosiPhoneX.position;
        ogrePixelLabel.position = ogrePixelLabelPosiPhoneX.position;
        playButtons.position = playButtonsPosiPhoneX.position;
        playButtonsUnlocks.position = playButtonsUnlocksPosiPhoneX.position;
        playButtonsLeaders.position = playButtonsLeadersPosiPhoneX.position;
        playButtonsPlay.position = playButtonsPlayPosiPhoneX.position;

        // The result-screen buttons take the main play buttons' iPhone X spots, and the glow
        // shares the unlocks button's spot so the two stay aligned.
        result_playButtonsUnlocksGlow.position = playButtonsUnlocksPosiPhoneX.position;
        result_playButtonsUnlocks.position = playButtonsUnlocksPosiPhoneX.position;
        result_playButtonsLeaders.position = playButtonsLeadersPosiPhoneX.position;
        result_playButtonsPlay.position = playButtonsPlayPosiPhoneX.position;

        result_BackButton.position = result_BackButtoniPhone.position;

        gold.position = goldPosiPhoneX.position;

        // Settings takes the top menu's iPhone X position, the same target used for menuTopPos.
        settings.position = menuTopPosiPhoneX.position;

        baseJumpButton.position = baseJumpButtoniPhoneX.position;
        // The label is resized, not moved: only sizeDelta is copied, so its anchoredPosition stays
        // as set.
        baseJumpLabel.sizeDelta = baseJumpLabeliPhoneX.sizeDelta;

        mageImg.position = mageImgiPhoneX.position;
        levelProgPlay.position = levelProgPlayiPhoneX.position;

        // The unlocks back button reuses the result screen's back-button placeholder.
        unlocks_back.position = result_BackButtoniPhone.position;

        storySkip.position = storySkipiPhoneX.position;
        pauseMenu.position = pauseMenuiPhoneX.position;
        pauseBttn.position = pauseBttniPhoneX.position;

        ssBar.position = ssBariPhoneX.position;
        coins.position = coinsiPhoneX.position;
        lifes.position = lifesiPhoneX.position;
        score.position = scoreiPhoneX.position;

        goldContinue.position = goldContinueiPhoneX.position;

        unlockBttns.position = unlockBttnsiPhoneX.position;

        defenceArea.position = defenceAreaiPhoneX.position;

        progressionEnemies.position = progressionEnemiesiPhoneX.position;

        starImg.position = starImgiPhoneX.position;
    }
}
