/*
 * Drives a ring's visual states through a scene-wide singleton. It toggles a dark overlay on
 * request, plays a success animation, and shows a white flash that Update turns off once hitTime
 * has passed.
 */
using UnityEngine;

public class RingMngr : MonoBehaviour {

    public static RingMngr Ins;

    public GameObject darkArea, whiteArea;
    public Animator succesEffect;

    bool isHitted = false;
    float lastHitTime;
    Renderer mRender;
    float hitTime = 0.08f;

    void Awake()
    {
        Ins = this;
        mRender = GetComponent<Renderer>();

    }

    void Update()
    {

        if(isHitted) {
            // With hitTime 0.08, a flash at time 10.00 is cleared on the first frame after 10.08.
            // Calling flash again restarts the window.
            if(Time.time > lastHitTime + hitTime) {
                stopHit();
            }

        }
    }

    public void setDark()
    {
        // The dark overlay is not shown while the UX manager reports the new base as active.
        if (UxManager.Ins.isNewBaseActive)
        {
            return;
        }

        darkArea.SetActive(true);
    }

    public void setNormal()
    {
        darkArea.SetActive(false);
    }

    public void playFailState() {
    }

    public void playVictoryState()
    {
        succesEffect.gameObject.SetActive(true);
        succesEffect.Play("RingSuccessEffect");
    }

    public void flash() { 
        lastHitTime = Time.time;
        isHitted = true;
        whiteArea.SetActive(true);
    }

    public void stopHit() {
        isHitted = false;
        whiteArea.SetActive(false);
    }
}
