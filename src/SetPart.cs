/*
 * Replaces the sprite the Animator sets on this renderer with the same-named sprite from a sheet
 * chosen by partName. Each LateUpdate fetches the sheet dictionary again from HeroSetLoader and
 * swaps the sprite when its name is found; an empty partName disables the renderer. setPartName
 * and activatePart pick the sheet and show the part, deactivatePart hides it, and setHit and
 * removeHit drive a shader flash value.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetPart : MonoBehaviour
{
    public string partName;

    SpriteRenderer mSpriteR;
    Renderer mRender;
    Texture2D mAtlas;
    Dictionary<string, Sprite> spriteSheetDict;
    public string SpriteSheetName;
    private string LoadedSpriteSheetName;
    SpriteRenderer spriteRenderer;

    void Awake()
    {
        mSpriteR = GetComponent<SpriteRenderer>();
        mRender = GetComponent<Renderer>();
        spriteSheetDict = new Dictionary<string, Sprite>();
    }

    public void deactivatePart()
    {
        mSpriteR.enabled = false;
        partName = string.Empty;
    }

    public void activatePart()
    {
        if (!mSpriteR)
        {
            mSpriteR = GetComponent<SpriteRenderer>();
        }
        
        mSpriteR.enabled = true;
        SpriteSheetName = partName;
        LoadSpriteSheet();
    }

    public void setPartName(string _name)
    {
        partName = _name;
        SpriteSheetName = partName;
        activatePart();
    }

    public void applyOutfit()
    {
    }

    public void setHit()
    {
        // Reading material gives this renderer its own material instance, so the flash affects
        // only this part.
        mRender.material.SetFloat("_FlashAmount", 1.0f);
    }

    public void removeHit()
    {
        mRender.material.SetFloat("_FlashAmount", 0.0f);
    }

    void Update()
    {
        SpriteSheetName = partName;
    }

    /// <summary>
    /// Runs after animation has set this frame's sprite, so the lookup by sprite name overrides it
    /// on every frame.
    /// </summary>
    void LateUpdate()
    {
        if (!mSpriteR.enabled)
        {
            return;
        }

        if(partName == string.Empty)
        {
            mSpriteR.enabled = false;
            return;
        }

        LoadSpriteSheet();

        if (!mSpriteR)
        {
            mSpriteR = GetComponent<SpriteRenderer>();
        }
        // A null dictionary from HeroSetLoader hides the part; LateUpdate then skips it until
        // activatePart enables the renderer again.
        if (spriteSheetDict == null)
        {
            mSpriteR.enabled = false;
            return;
        }
        mSpriteR.enabled = true;
        Sprite s;

        if (spriteSheetDict.TryGetValue(mSpriteR.sprite.name, out s))
        {
            mSpriteR.sprite = s;
        }
    }

    public void createSpriteDict(List<Sprite> _spriteList)
    {
        if(spriteSheetDict != null)
        {
            spriteSheetDict.Clear();
        }

        for(int i = 0; i < _spriteList.Count; i++)
        {
            // For duplicate names the first sprite is kept and the rest are only logged.
            if (spriteSheetDict.ContainsKey(_spriteList[i].name) == false)
            {
                Debug.Log("Sprite added: " + _spriteList[i].name);
                spriteSheetDict.Add(_spriteList[i].name, _spriteList[i]);
            }
            else
            {
                Debug.Log("XXXX Sprite not added (duplicated): " + _spriteList[i].name);
            }
        }
    }

    void LoadSpriteSheet()
    {
        if (SpriteSheetName == string.Empty || partName == string.Empty)
        {
            return;
        }

        spriteSheetDict = HeroSetLoader.Ins.getDict(partName);
    }
}
