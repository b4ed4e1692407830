/*
 * Cycles the material colour through the hue range, and hides the object when animationEnd is
 * called.
 */
using UnityEngine;

public class RainbowVFX : MonoBehaviour {
    public float Speed = 1;
    private Renderer mRend;

    void Start()    { mRend = GetComponent<Renderer>(); }
    void Update()
    {
        // PingPong takes the hue from 0 up to 1 and back, so at Speed 1 one full round trip takes
        // 2 s.
        mRend.material.SetColor("_Color", HSBColor.ToColor(
            new HSBColor(Mathf.PingPong(Time.time * Speed, 1), 1, 1)));
    }

    public void animationEnd() { gameObject.SetActive(false); }
}
