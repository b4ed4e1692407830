/*
 * Makes charSet a child of the current hero and sets its world z to -0.1, keeping the world x and
 * y it had.
 */
using UnityEngine;

public class SetManager : MonoBehaviour
{
	public static SetManager Ins;

    public Transform charSet;

    void Awake()
    {
        Ins = this;
    }

    public void attachToHero()
    {
        charSet.SetParent( LevelManager.Ins.CurrentHero.transform );

        Vector3 pos = charSet.transform.position;
        pos.z = -0.1f;
        charSet.position = pos;
    }
}
