/*
 * Keeps a hero's outfit pieces in step with saved unlock data. Each Animator in setListAnim
 * carries a SetPart, gathered into setListPart at the same index. checkSet reads each element's
 * saved unlock code, then gives that part a silver or gold sheet name or hides it. The other
 * methods apply one action to every animator or part. haveFullSilver and haveFullGold count
 * unlocked elements against a threshold of three.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetAdmin : MonoBehaviour
{
    [Header("Set")]
    public List<Animator> setListAnim;

    /// <summary>
    /// Parallel to setListAnim; the loops below index it by setListAnim.Count, so setPartsList must
    /// have run first.
    /// </summary>
    List<SetPart> setListPart;

    private int robePos = 1;
    private int shirtPos = 2;
    private int staffPos = 3;
    private int hatPos;

    // Start is called before the first frame update
    void Start()
    {
        setPartsList();
    }

    public void checkSet()
    {
        setPartsList();
        string unlockCode;
        string silverPart;
        string goldPart;

        for(int i = 0; i < setListAnim.Count; i++)
        {
            // Element i + 1 is looked up under the hero ID plus the element ID. The silver sheet
            // uses part ID i + 1 and the gold sheet part ID i + 5, so the first element maps to
            // parts 1 and 5.
            unlockCode = DataManager.Ins.getString(Game.getHeroId() + Game.getSetElementId(i + 1));
            silverPart = Game.getSetPartId(i + 1);
            goldPart = Game.getSetPartId(i + 5);

            if(unlockCode == Game.SILVER_PART_VAL)
            {
                setListPart[i].setPartName(Game.getHeroId() + "_" + silverPart);
                continue;
            }
            if(unlockCode == Game.GOLD_PART_VAL)
            {
                setListPart[i].setPartName(Game.getHeroId() + "_" + goldPart);
                continue;
            }

            // Any other code, including an empty one, hides the part and clears its name.
            setListPart[i].deactivatePart();
        }

        LevelManager.Ins.CurrentHero.mStaffMngr.checkStaff();
    }

    public void playAnim(string _animName)
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListAnim[i].gameObject.SetActive(true);
            setListPart[i].activatePart();
            // checkSet runs once per animator, after part i was activated; each run rebuilds
            // setListPart and updates every part.
            checkSet();
            setListAnim[i].Play(_animName);
        }
    }

    public void hideSet()
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListAnim[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void showSet()
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListAnim[i].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void setPartsList()
    {
        if(setListPart != null)
        {
            setListPart.Clear();
        }

        setListPart = new List<SetPart>();
        
        for(int i = 0; i < setListAnim.Count; i++)
        {
            // Index i of setListPart is always the SetPart on setListAnim[i].
            setListPart.Add(setListAnim[i].GetComponent<SetPart>());
        }
    }

    public bool haveFullSilver()
    {
        int parts = 0;
        string unlockCode;
        
        // The last animator is left out of the count. An element counts when its code is silver or
        // gold, so gold parts also satisfy this check. Example: with four animators, elements 1 to
        // 3 are checked and all three must count.
        for(int i = 0; i < setListAnim.Count - 1; i++)
        {
            unlockCode = DataManager.Ins.getString(Game.getHeroId() + Game.getSetElementId(i + 1));

            if(unlockCode != Game.SILVER_PART_VAL && unlockCode != Game.GOLD_PART_VAL)
            {
                continue;
            }
            
            parts++;
        }

        if(parts >= 3)
        {
            return true;
        }

        return false;
    }

    public bool haveFullGold()
    {
        int parts = 0;
        string unlockCode;
        
        // Same loop as haveFullSilver, counting only gold codes.
        for(int i = 0; i < setListAnim.Count - 1; i++)
        {
            unlockCode = DataManager.Ins.getString(Game.getHeroId() + Game.getSetElementId(i + 1));

            if(unlockCode != Game.GOLD_PART_VAL)
            {
                continue;
            }
            
            parts++;
        }

        if(parts >= 3)
        {
            return true;
        }

        return false;
    }

    public void setHit()
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListPart[i].setHit();
        }
    }

    public void removeHit()
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListPart[i].removeHit();
        }
    }

    public void setAnimSpeed(float _speed)
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListAnim[i].speed = _speed;
        }
    }

    public void refreshOutfit()
    {
        for(int i = 0; i < setListAnim.Count; i++)
        {
            setListPart[i].applyOutfit();
        }
    }
}
