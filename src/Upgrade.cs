using UnityEngine;


/// <summary>
/// Data for one upgrade choice. mDesc is a localization key and mId matches a K_ constant in
/// UpgradesMngr.
/// </summary>
public class Upgrade : MonoBehaviour {

    public string mDesc;
    public int mId;
    public int mCost;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
