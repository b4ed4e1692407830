/*
 * Briefly disables input by switching off the event system object. Update switches it back on in
 * the first frame more than 0.15 s after blockEventSystem, and a repeat call restarts that window.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Ins;
    public GameObject eventSystem;

    private bool isBlocked = false;
    private float lastBlockTime;
    private float blockTime = 0.15f;

    void Awake()
    {
        Ins = this;

    }

    void Update()
    {

        if (isBlocked) {
            if (Time.time > lastBlockTime + blockTime) {
                stopBlockEventSystem();
            }
        
        }
    }

    public void blockEventSystem()
    {
        eventSystem.SetActive(false);
        lastBlockTime = Time.time;
        isBlocked = true;
    }

    public void stopBlockEventSystem()
    {
        eventSystem.SetActive(true);
        isBlocked = false;
    }
}
