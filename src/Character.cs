/*
 * Drives one opponent in a fight. It runs from its start position to figthPos on a linear tween,
 * then starts a round through LevelManager, and answers attack and hit requests by playing
 * animator states. Damage lands in playHitSnd, not in startHitAnim: it plays the sound, removes
 * one or two life points and flashes the material until Update clears it. decreaseLife either
 * marks the character dead and reports the kill, or restarts the round 0.35 s later. reset and
 * revive both return it to initPos with full life, and revive also hides it and asks LevelManager
 * for the next enemy.
 */
using UnityEngine;
using DG.Tweening;

public class Character : MonoBehaviour
{
    [HideInInspector]
    public Animator mAnimator;
    private SpriteRenderer mSpriteR;

    [Header("Data")]
    public int dataId;
    /// <summary>
    /// Full life, restored by setData, setupLife, reset and revive. decreaseLife counts life down
    /// from it, and life can drop below zero.
    /// </summary>
    public int totalLife;
    public int life;
    public int score;
    public int maxGold;

    [Header("Attack")]
    public int attkPower;

    [Header("Sounds")]
    public AudioClip attkSnd;
    public AudioClip hitSnd;

    [Header("Attack Effect")]
    public Animator attackVfxAnim;
    public bool isHero;

    /// <summary>
    /// Set true by startRound when the character reaches figthPos. Only reset clears it.
    /// </summary>
    public bool isOnPos = false;
    private int hittedDmg = 0;
    private bool isDead = false;
    private Vector2 initPos;

    public Transform figthPos;

    [Header("Grave")]
    public GameObject grave;
    public Animator dustStop;

    /// <summary>
    /// playHitSnd sets isHitted and lastHitTime. Update calls stopHit once more than hitTime has
    /// passed: a hit at 10.00 s clears on the first frame after 10.15 s.
    /// </summary>
    private bool isHitted = false;
    private float lastHitTime;
    private Renderer mRender;
    public bool activateDust = true;
    public bool isGoingToPos = true;
    private Tweener movementTween;
    private int onHitStateVal;
    private int onDeadStateVal;
    private float hitTime = 0.15f;
    private float immuneTime = 0.5f;
    private float arrivalSpeed = 0.8f;
    private float arrivalSpeedSS = 0.4f;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
        mSpriteR = GetComponent<SpriteRenderer>();
        mRender = GetComponent<Renderer>();
        // Recorded in Awake, so reset and revive return to where the object stood when it woke.
        initPos = transform.position;
    }

    void Start()
    {
        setupLife();
        onHitStateVal = Animator.StringToHash("Base Layer.Hit");
        onDeadStateVal = Animator.StringToHash("Base Layer.Dead");
    }

    void Update()
    {
        // This check sits before the early returns, so the flash still ends while the tutorial or
        // a defence has frozen animation.
        if (isHitted && Time.time > lastHitTime + hitTime)
        {
            stopHit();
        }

        if (TutorialManager.Ins.tutoBlockAnims)
        {
            mAnimator.speed = 0;

            return;
        }

        // While defending, the speed is left as it is, so the 0 that playAttkSnd sets when the
        // defence event starts stays in place.
        if (Defence_M.Ins.isDefending)
        {

            return;
        }
        if (mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == onHitStateVal || mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == onDeadStateVal)
        {
            mAnimator.speed = 1.5f;
        }
        else
        {
            mAnimator.speed = 1f;
        }

    }

    public void setData(int _life, int _score, int _gold)
    {
        totalLife = _life;
        score = _score;
        maxGold = _gold;

        life = totalLife;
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

        mAnimator.Play("Attack");

    }

    /// <summary>
    /// Only plays the Hit state and stores the amount. Life itself changes in playHitSnd.
    /// </summary>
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

        mAnimator.Play("Hit");
        hittedDmg = _dmgReceived;
    }

    public void playAttkSnd()
    {
        if (isDead)
        {
            return;
        }

        // With tap-to-revive off and a defence pending, the attack does not land. The defence
        // event starts and this animation freezes until Update sets the speed again after the
        // defence ends.
        if (!GeneralData.TAP_TO_REVIVE_ACTIVE && Defence_M.Ins.isDefending)
        {
            Defence_M.Ins.startDefenceEvent();
            mAnimator.speed = 0;
            return;
        }

        SoundFX.Ins.Play(attkSnd);
        attackVfxAnim.Play("Attack");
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

        SoundFX.Ins.Play(hitSnd);

        // Damage is 1, or 2 when the current hero holds the power staff and Random.Range(0, 101),
        // an integer from 0 to 100, is below STAFF_POWER_RANDOM. With a value of 30 that is a 30
        // in 101 chance.
        int power = 1;
        if (LevelManager.Ins.CurrentHero.mStaffMngr.haveStaff(Game.STAFF_POWER_VAL))
        {
            if (Random.Range(0, 101) < GeneralData.STAFF_POWER_RANDOM)
            {
                power = 2;
            }
        }

        decreaseLife(power);
        SSManager.Ins.incrementSS(power);

        lastHitTime = Time.time;
        isHitted = true;
        mRender.material.SetFloat("_FlashAmount", 1);
    }

    public void revive()
    {
        if (LevelManager.Ins.enemyCount <= 0)
        {
            return;
        }

        transform.position = initPos;
        isDead = false;
        life = totalLife;
        mAnimator.Play("Run");

        isGoingToPos = true;

        gameObject.SetActive(false);
        LevelManager.Ins.callNextEnemy();
    }

    public void reset()
    {
        mAnimator.SetBool("Dead", false);
        isOnPos = false;
        isGoingToPos = true;
        movementTween.Kill();
        transform.position = initPos;
        isDead = false;
        life = totalLife;
        mAnimator.Play("Idle");
    }

    public void setupLife()
    {

        life = totalLife;
    }

    public void decreaseLife(int _dmg)
    {

        if (TestConfig.Ins.oneShootSpell)
        {
            life = 0;
        }
        else
        {
            life = life - _dmg;
        }

        LevelManager.Ins.showDamageLabel(_dmg);

        // Life 2 hit for 2 reaches 0, which sets the Dead bool and reports the kill. Life 3 hit
        // for 1 leaves 2 and schedules waitAfterDamage.
        if (life <= 0)
        {
            mAnimator.SetBool("Dead", true);
            isDead = true;
            LevelManager.Ins.enemyKilled();
        }
        else
        {
            // Invoke finds the method by this string, so renaming waitAfterDamage means changing
            // the string too.
            Invoke("waitAfterDamage", 0.35f);
        }
    }

    public void waitAfterDamage()
    {
        isDead = false;
        startRound();
        LevelManager.Ins.enemyDamaged();
    }

    public void stopHit()
    {
        // The death sound plays when the flash ends, hitTime after the fatal hit.
        if (isDead)
        {
            SoundFX.Ins.Play(SoundFX.Ins.enemyDeath);

        }
        isHitted = false;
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

    public void moveToFight()
    {
        if (!Game.isIngame())
        {
            return;
        }

        isGoingToPos = true;
        mAnimator.Play("Run");
        float speed;
        if (SSManager.Ins.isActive())
        {
            speed = arrivalSpeedSS;
        }
        else
        {
            speed = arrivalSpeed;
        }
        movementTween = transform.DOMove(figthPos.position, speed).SetEase(Ease.Linear).OnComplete(startRound);
    }

    public void startRound()
    {
        // Runs both when the arrival tween completes and after surviving damage. The flags, the
        // card flip and LevelManager.startRound happen even outside a game; only the dust effect
        // is skipped.
        isOnPos = true;
        isGoingToPos = false;
        mAnimator.Play("Idle");
        CardsManager.Ins.cCard.flipEnd();
        LevelManager.Ins.startRound();

        if (!Game.isIngame())
        {
            return;
        }

        if (activateDust)
        {
            dustStop.Play("DustStop");
        }
        
    }




}
