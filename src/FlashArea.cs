/*
 * Shows the sprite when activateFlash is called through the static Ins, and Update hides it once
 * 0.15 s have passed; a new call before then restarts the 0.15 s.
 */
using UnityEngine;

public class FlashArea : MonoBehaviour
{
    public static FlashArea Ins;
    private bool isHitted;
    private float lastHitTime;
    private float hitTime = 0.15f;

    private SpriteRenderer mRender;
    void Awake()                    { Ins = this; mRender = this.GetComponent<SpriteRenderer>(); }
    void Update()   { if (isHitted && (Time.time > lastHitTime + hitTime)) stopFlash(); }

    public void activateFlash()     { lastHitTime = Time.time; isHitted = true; mRender.enabled = true; }
    public void stopFlash()         { isHitted = false; mRender.enabled = false; }
}
