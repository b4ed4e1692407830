/*
 * Drives the player's hero. Every animation change and speed change goes both to this object's
 * Animator and to the SetAdmin component, so the two stay in step. Update ends the hit flash after
 * hitTime, shows or hides the set particles by isDead, freezes animation during the tutorial or
 * while the continue menu is open, and otherwise speeds up the SS and Attack states. A hit with
 * lives remaining goes to LevelManager.decreaseLife; at zero lives the hero pauses and the
 * continue offer opens. showGrave spends one life to stand the hero back up or, with none left,
 * disables it and shows the grave.
 */
using UnityEngine;
using DG.Tweening;

public class Hero : MonoBehaviour
{

    [HideInInspector]
    public Animator mAnimator;
    private SpriteRenderer mSpriteR;
    public SetAdmin mSetAdmin;
    public StaffsMngr mStaffMngr;
    public HeroElements mHeroElements;

    [Header("Sounds")]
    public AudioClip attkSnd;
    public AudioClip hitSnd;

    [Header("Attack Effect")]
    public Animator attackVfxAnim;

    private bool isDead = false;

    [Header("Grave")]
    public GameObject grave;

    [Header("Life")]
    public int life;
    /// <summary>
    /// Set by showGrave when it spends a life; nothing here clears it.
    /// </summary>
    public bool usedLife = false;

    private bool isHitted = false;
    private float lastHitTime;
    private Renderer mRender;

    private Tweener movementTween;
    private Vector2 initPos;

    private bool wasDisable = false;

    /// <summary>
    /// Base-layer full-path hashes computed in Awake and compared against the current state each
    /// frame in Update.
    /// </summary>
    private int idleStateValue;


    private int attackStateValue;
    private int ssStateValue;
    public bool tapReviveActivated = false;
    private float hitTime = 0.15f;
    private float immuneTime = 0.5f;

    /// <summary>
    /// Each name is passed both to mAnimator.Play and to SetAdmin.playAnim.
    /// </summary>
    private string idleAnim = "Idle";
    private string attkAnim = "Attack";
    private string hitAnim = "Hit";
    private string hitAnim2 = "Hit_2";
    private string entranceAnim = "Entrance";
    private string ssAnim = "SS";

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
        mSpriteR = GetComponent<SpriteRenderer>();
        mRender = GetComponent<Renderer>();
        // Read from this same GameObject, replacing any value assigned in the Inspector to these
        // public fields.
        mSetAdmin = GetComponent<SetAdmin>();
        mStaffMngr = GetComponent<StaffsMngr>();
        mHeroElements = GetComponent<HeroElements>();
        initPos = transform.position;
        idleStateValue = Animator.StringToHash("Base Layer.Idle");
        attackStateValue = Animator.StringToHash("Base Layer.Attack");
        ssStateValue = Animator.StringToHash("Base Layer.SS");


    }

    void Update()
    {
        // This check comes before the freeze return, so the flash still ends while the continue
        // menu is open.
        if (isHitted && Time.time > lastHitTime + hitTime)
        {
            stopHit();
        }

        // Runs every frame while active, so the set particles follow isDead without a separate
        // event.
        if (isDead)
        {
            LevelManager.Ins.hideSetParticles();
        }
        else
        {
            LevelManager.Ins.showSetParticles();
        }

        // The tutorial freeze and the continue offer (pauseAnimation) also stop the costume so the
        // two stay in step.
        if (TutorialManager.Ins.tutoBlockAnims || Continue.Ins.continueMenu.activeSelf)
        {
            mAnimator.speed = 0;
            mSetAdmin.setAnimSpeed(0);
            return;
        }

        // SS plays at 2x, Attack at 1.5x and any other state at 1x.
        if (mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == ssStateValue)
        {
            mAnimator.speed = 2f;
            mSetAdmin.setAnimSpeed(2);
        }
        else if (mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == attackStateValue || mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == ssStateValue)
        {
            mAnimator.speed = 1.5f;
            mSetAdmin.setAnimSpeed(1.5f);
        }
        else
        {
            mAnimator.speed = 1f;
            mSetAdmin.setAnimSpeed(1);
        }

    }

    //-------------------------------------------------------
    //  Basic functions
    //-------------------------------------------------------

    public void setIdle()
    {
        // Reactivates the object, plays Idle on both animators and clears any flash left on the
        // material.
        gameObject.SetActive(true);
        mAnimator.Play(idleAnim);
        mSetAdmin.playAnim(idleAnim);
        mRender.material.SetFloat("_FlashAmount", 0);
    }

    public void startAttkAnim()
    {

        if (!Game.isIngame())
        {
            return;
        }

        if (isDead)
        {
            return;
        }

        mAnimator.Play(attkAnim);
        mSetAdmin.playAnim(attkAnim);
    }

    public void startHitAnim(int _dmgReceived)
    {
        if (!Game.isIngame())
        {
            return;
        }

        if (isDead)
        {

            return;
        }

        if (!GeneralData.TAP_TO_REVIVE_ACTIVE)
        {
            mAnimator.Play(hitAnim);
            mSetAdmin.playAnim(hitAnim);
            return;
        }

        // Random.Range(1, 101) gives 1 to 100. A roll below TAP_TO_REVIVE_APPEAR_RATE at life 0
        // plays Hit_2; every other case plays Hit. With a rate of 20, a roll of 7 at life 0 gives
        // Hit_2 and a roll of 20 gives Hit.
        int randomVal = Random.Range(1, 101);
        Debug_M.Log("-----------------");
        Debug_M.Log("Tap to revive Appear rate: " + randomVal);
        Debug_M.Log("Tap to revive Appear rate: " + GeneralData.TAP_TO_REVIVE_APPEAR_RATE);

        if (randomVal >= GeneralData.TAP_TO_REVIVE_APPEAR_RATE)
        {
            mAnimator.Play(hitAnim);
            mSetAdmin.playAnim(hitAnim);
        }
        else
        {
            if (life > 0)
            {
                mAnimator.Play(hitAnim);
                mSetAdmin.playAnim(hitAnim);
            }
            else
            {
                mAnimator.Play(hitAnim2);
                mSetAdmin.playAnim(hitAnim2);
            }
        }

    }

    public void playAttkSnd()
    {
        if (isDead)
        {
            return;
        }

        // A pending defence with tap-to-revive off blocks this attack. It plays the defence sound,
        // the current enemy's attack sound and the shield animation, then clears isDefending,
        // which also lets Character.Update drive enemy speed again.
        if (Defence_M.Ins.isDefending && !GeneralData.TAP_TO_REVIVE_ACTIVE)
        {
            SoundFX.Ins.Play(SoundFX.Ins.defenceSpell);
            SoundFX.Ins.Play(LevelManager.Ins.currentEnemy.attkSnd);

            Defence_M.Ins.shieldAnim.Play("ShieldSpell");

            Defence_M.Ins.isDefending = false;
        }
        else
        {
            SoundFX.Ins.Play(attkSnd);
            // The effect animator is played at a state named by the current hero id.
            attackVfxAnim.Play(Game.getHeroId());
        }
        
    }

    public void playHitSnd()
    {
        if (!Game.isIngame())
        {
            return;
        }

        if (isDead)
        {
            return;
        }

        // With lives left, LevelManager.decreaseLife handles the hit; with none, animation stops
        // and the continue offer opens. The sound and flash play either way.
        if (life > 0)
        {
            LevelManager.Ins.decreaseLife();
        }
        else
        {
            pauseAnimation();
            callContinue();
            
        }
        SoundFX.Ins.Play(hitSnd);

        playHitFlash();
    }

    /// <summary>
    /// Can also be called without damage. stopHit, reached from Update after hitTime, undoes the
    /// SetAdmin hit state, the hidden set and the material flash.
    /// </summary>
    public void playHitFlash()
    {
        lastHitTime = Time.time;
        isHitted = true;

        mSetAdmin.setHit();
        mSetAdmin.hideSet();
        mRender.material.SetFloat("_FlashAmount", 1);
    }

    public void callContinue()
    {
        Continue.Ins.showContinue();
    }

    public void stopHit()
    {
        isHitted = false;

        mSetAdmin.removeHit();
        mSetAdmin.showSet();
        mRender.material.SetFloat("_FlashAmount", 0);
    }

    public bool getDeadStatus()
    {

        return isDead;
    }

    public void setDeadStatus(bool _status)
    {
        isDead = _status;
    }

    public void showGrave()
    {
         // At life 2 this drops to 1, the hero goes idle, usedLife is set and a new round starts.
         // At life 0 the object is disabled, so Update no longer runs, and the set particles are
         // hidden directly here instead.
         if(life > 0)
        {
            life--;
            setIdle();
            usedLife = true;
            LevelManager.Ins.startRound();
        }
        else
        {
            
            gameObject.SetActive(false);
            setDeadStatus(true);
            grave.SetActive(true);
            mSetAdmin.hideSet();
            LevelManager.Ins.hideSetParticles();
            SoundFX.Ins.Play(SoundFX.Ins.graveSnd);
        }
       
    }

    public void hideGrave()
    {
        grave.SetActive(false);
    }

    //-------------------------------------------------------
    //  Special functions
    //-------------------------------------------------------

    public void activateSS()
    {
        mAnimator.Play(ssAnim);
        mSetAdmin.playAnim(ssAnim);
    }

    public void deactivateSS()
    {
        mAnimator.Play(idleAnim);
        mSetAdmin.playAnim(idleAnim);
    }
    public void pauseAnimation()
    {
        // Update holds the speed at 0 while the continue menu is active; otherwise the next frame
        // overwrites it.
        mAnimator.speed = 0;
        mSetAdmin.setAnimSpeed(0);
    }

    public void callResult()
    {
        // Invoke finds showResult by name; the Defeat screen opens 0.6 s later.
        Invoke("showResult", 0.6f);
    }

    public void showResult()
    {
        ResultScreen.Ins.showResultScreen("Defeat");
    }

    public void reset()
    {
        // Reactivates the hero at initPos in Idle. It neither restores life nor hides the grave.
        gameObject.SetActive(true);
        mSetAdmin.showSet();
        movementTween.Kill();
        transform.position = initPos;
        isDead = false;
        mAnimator.Play(idleAnim);
        mSetAdmin.playAnim(idleAnim);
    }

    public void playEntrance()
    {
        mAnimator.Play(entranceAnim);
        mSetAdmin.playAnim(entranceAnim);
    }

    public void playAnim(string _key)
    {
        mAnimator.Play(_key);
        mSetAdmin.playAnim(_key);
    }

    public void initTapToRevive()
    {
        // When tap-to-revive is active, a defence is marked pending and the defence card flip is
        // blocked first. Otherwise the event starts without those flags.
        if (GeneralData.TAP_TO_REVIVE_ACTIVE)
        {
            Defence_M.Ins.isDefending = true;
            Defence_M.Ins.blockDefenceCardFlip = true;
        }
        Defence_M.Ins.startDefenceEvent();
    }
}
