/*
 * Holds a line material and a list of ring sprites set in the Inspector; Start and Update do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroElements : MonoBehaviour
{
    [Header("Line Material")]
    public Material lineMat;

    [Header("Ring Images")]
    public List<Sprite> ringImageList;

    void Start()
    {

    }

    void Update()
    {

    }
}
