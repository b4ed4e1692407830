/*
 * Turns sprite lists assigned in the Inspector, covering four heroes' costume parts and staffs,
 * into lookups keyed by name. Awake publishes the instance in the static Ins and fills one
 * dictionary per list, keying each sprite by its asset name and skipping repeated names. Callers
 * pick a dictionary by a key such as "Mage_GoldRobe" through getDict, then look a sprite up by
 * name. A separate path, getSpriteConverted, finds a texture in partsDict and wraps it in a new
 * centred sprite, returning null whenever that fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroSetLoader : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake. Code that reads it before then sees null, and a later instance's Awake
    /// replaces it.
    /// </summary>
    public static HeroSetLoader Ins;

    /// <summary>
    /// Texture lookup read by getPartResource; it is not assigned within this class.
    /// </summary>
    public Dictionary<string, Texture2D> partsDict;


    /// <summary>
    /// Each hero has gold and silver hat, robe and shirt lists plus three staff lists. The Golf
    /// lists feed the Gold dictionaries.
    /// </summary>
    [Header("Witch")]
    [Header("Witch Set Gold Parts")]
    public List<Sprite> Witch_hatGolfSprites;
    public List<Sprite> Witch_robeGolfSprites;
    public List<Sprite> Witch_shirtGolfSprites;
    [Header("Witch Set Silver Parts")]
    public List<Sprite> Witch_hatSilverSprites;
    public List<Sprite> Witch_robeSilverSprites;
    public List<Sprite> Witch_shirtSilverSprites;

    [Header("Witch Staffs")]
    public List<Sprite> Witch_powerStaffSprites;
    public List<Sprite> Witch_luckStaffSprites;
    public List<Sprite> Witch_ssStaffSprites;

    [Header("Mage")]
    [Header("Mage Set Gold Parts")]
    public List<Sprite> Mage_hatGolfSprites;
    public List<Sprite> Mage_robeGolfSprites;
    public List<Sprite> Mage_shirtGolfSprites;
    [Header("Mage Set Silver Parts")]
    public List<Sprite> Mage_hatSilverSprites;
    public List<Sprite> Mage_robeSilverSprites;
    public List<Sprite> Mage_shirtSilverSprites;

    [Header("Mage Staffs")]
    public List<Sprite> Mage_powerStaffSprites;
    public List<Sprite> Mage_luckStaffSprites;
    public List<Sprite> Mage_ssStaffSprites;

    [Header("Racoon")]
    [Header("Racoon Set Gold Parts")]
    public List<Sprite> Racoon_hatGolfSprites;
    public List<Sprite> Racoon_robeGolfSprites;
    public List<Sprite> Racoon_shirtGolfSprites;
    [Header("Racoon Set Silver Parts")]
    public List<Sprite> Racoon_hatSilverSprites;
    public List<Sprite> Racoon_robeSilverSprites;
    public List<Sprite> Racoon_shirtSilverSprites;

    [Header("Racoon Staffs")]
    public List<Sprite> Racoon_powerStaffSprites;
    public List<Sprite> Racoon_luckStaffSprites;
    public List<Sprite> Racoon_ssStaffSprites;

    [Header("WW")]
    [Header("WW Set Gold Parts")]
    public List<Sprite> WW_hatGolfSprites;
    public List<Sprite> WW_robeGolfSprites;
    public List<Sprite> WW_shirtGolfSprites;
    [Header("WW Set Silver Parts")]
    public List<Sprite> WW_hatSilverSprites;
    public List<Sprite> WW_robeSilverSprites;
    public List<Sprite> WW_shirtSilverSprites;

    [Header("WW Staffs")]
    public List<Sprite> WW_powerStaffSprites;
    public List<Sprite> WW_luckStaffSprites;
    public List<Sprite> WW_ssStaffSprites;

    /// <summary>
    /// One dictionary per list above. Each stays null until loadResources creates it through
    /// fillDictionary.
    /// </summary>
    public Dictionary<string, Sprite> witchSilverHatDict;
    public Dictionary<string, Sprite> witchSilverRobeDict;
    public Dictionary<string, Sprite> witchSilverShirtDict;
    public Dictionary<string, Sprite> witchGoldHatDict;
    public Dictionary<string, Sprite> witchGoldRobeDict;
    public Dictionary<string, Sprite> witchGoldShirtDict;
    public Dictionary<string, Sprite> witchPowerDict;
    public Dictionary<string, Sprite> witchLuckDict;
    public Dictionary<string, Sprite> witchSSDict;

    public Dictionary<string, Sprite> mageSilverHatDict;
    public Dictionary<string, Sprite> mageSilverRobeDict;
    public Dictionary<string, Sprite> mageSilverShirtDict;
    public Dictionary<string, Sprite> mageGoldHatDict;
    public Dictionary<string, Sprite> mageGoldRobeDict;
    public Dictionary<string, Sprite> mageGoldShirtDict;
    public Dictionary<string, Sprite> magePowerDict;
    public Dictionary<string, Sprite> mageLuckDict;
    public Dictionary<string, Sprite> mageSSDict;

    public Dictionary<string, Sprite> racoonSilverHatDict;
    public Dictionary<string, Sprite> racoonSilverRobeDict;
    public Dictionary<string, Sprite> racoonSilverShirtDict;
    public Dictionary<string, Sprite> racoonGoldHatDict;
    public Dictionary<string, Sprite> racoonGoldRobeDict;
    public Dictionary<string, Sprite> racoonGoldShirtDict;
    public Dictionary<string, Sprite> racoonPowerDict;
    public Dictionary<string, Sprite> racoonLuckDict;
    public Dictionary<string, Sprite> racoonSSDict;

    public Dictionary<string, Sprite> wwSilverHatDict;
    public Dictionary<string, Sprite> wwSilverRobeDict;
    public Dictionary<string, Sprite> wwSilverShirtDict;
    public Dictionary<string, Sprite> wwGoldHatDict;
    public Dictionary<string, Sprite> wwGoldRobeDict;
    public Dictionary<string, Sprite> wwGoldShirtDict;
    public Dictionary<string, Sprite> wwPowerDict;
    public Dictionary<string, Sprite> wwLuckDict;
    public Dictionary<string, Sprite> wwSSDict;



    void Awake()
    {
        Ins = this;
        // Filling in Awake means objects whose Start runs after this Awake find the dictionaries
        // ready.
        loadResources();
    }

    /// <summary>
    /// Each list is passed by ref, so a null field gets a new dictionary. Calling this again adds
    /// nothing, because every name already present is logged as a duplicate and skipped.
    /// </summary>
    public void loadResources()
    {
        fillDictionary(Witch_hatSilverSprites, ref witchSilverHatDict);
        fillDictionary(Witch_robeSilverSprites, ref witchSilverRobeDict);
        fillDictionary(Witch_shirtSilverSprites, ref witchSilverShirtDict);
        fillDictionary(Witch_hatGolfSprites, ref witchGoldHatDict);
        fillDictionary(Witch_robeGolfSprites, ref witchGoldRobeDict);
        fillDictionary(Witch_shirtGolfSprites, ref witchGoldShirtDict);
        fillDictionary(Witch_powerStaffSprites, ref witchPowerDict);
        fillDictionary(Witch_luckStaffSprites, ref witchLuckDict);
        fillDictionary(Witch_ssStaffSprites, ref witchSSDict);

        fillDictionary(Mage_hatSilverSprites, ref mageSilverHatDict);
        fillDictionary(Mage_robeSilverSprites, ref mageSilverRobeDict);
        fillDictionary(Mage_shirtSilverSprites, ref mageSilverShirtDict);
        fillDictionary(Mage_hatGolfSprites, ref mageGoldHatDict);
        fillDictionary(Mage_robeGolfSprites, ref mageGoldRobeDict);
        fillDictionary(Mage_shirtGolfSprites, ref mageGoldShirtDict);
        fillDictionary(Mage_powerStaffSprites, ref magePowerDict);
        fillDictionary(Mage_luckStaffSprites, ref mageLuckDict);
        fillDictionary(Mage_ssStaffSprites, ref mageSSDict);

        fillDictionary(Racoon_hatSilverSprites, ref racoonSilverHatDict);
        fillDictionary(Racoon_robeSilverSprites, ref racoonSilverRobeDict);
        fillDictionary(Racoon_shirtSilverSprites, ref racoonSilverShirtDict);
        fillDictionary(Racoon_hatGolfSprites, ref racoonGoldHatDict);
        fillDictionary(Racoon_robeGolfSprites, ref racoonGoldRobeDict);
        fillDictionary(Racoon_shirtGolfSprites, ref racoonGoldShirtDict);
        fillDictionary(Racoon_powerStaffSprites, ref racoonPowerDict);
        fillDictionary(Racoon_luckStaffSprites, ref racoonLuckDict);
        fillDictionary(Racoon_ssStaffSprites, ref racoonSSDict);
        fillDictionary(WW_hatSilverSprites, ref wwSilverHatDict);
        fillDictionary(WW_robeSilverSprites, ref wwSilverRobeDict);
        fillDictionary(WW_shirtSilverSprites, ref wwSilverShirtDict);
        fillDictionary(WW_hatGolfSprites, ref wwGoldHatDict);
        fillDictionary(WW_robeGolfSprites, ref wwGoldRobeDict);
        fillDictionary(WW_shirtGolfSprites, ref wwGoldShirtDict);
        fillDictionary(WW_powerStaffSprites, ref wwPowerDict);
        fillDictionary(WW_luckStaffSprites, ref wwLuckDict);
        fillDictionary(WW_ssStaffSprites, ref wwSSDict);
    }

    /// <summary>
    /// Keys join a hero prefix, a tier and a part: "Mage_GoldRobe" returns mageGoldRobeDict, and
    /// the WhiteWitch_ keys return the ww dictionaries. Matching is exact and case-sensitive. Any
    /// other string returns null, and so does a valid key before loadResources has run.
    /// </summary>
    public Dictionary<string, Sprite> getDict(string _name)
    {
        switch (_name)
        {
            case "Witch_SilverHat":
                return witchSilverHatDict;
            case "Witch_SilverRobe":
                return witchSilverRobeDict;
            case "Witch_SilverShirt":
                return witchSilverShirtDict;
            case "Witch_GoldHat":
                return witchGoldHatDict;
            case "Witch_GoldRobe":
                return witchGoldRobeDict;
            case "Witch_GoldShirt":
                return witchGoldShirtDict;
            case "Witch_PowerStaff":
                return witchPowerDict;
            case "Witch_LuckStaff":
                return witchLuckDict;
            case "Witch_SSStaff":
                return witchSSDict;

            case "Mage_SilverHat":
                return mageSilverHatDict;
            case "Mage_SilverRobe":
                return mageSilverRobeDict;
            case "Mage_SilverShirt":
                return mageSilverShirtDict;
            case "Mage_GoldHat":
                return mageGoldHatDict;
            case "Mage_GoldRobe":
                return mageGoldRobeDict;
            case "Mage_GoldShirt":
                return mageGoldShirtDict;
            case "Mage_PowerStaff":
                return magePowerDict;
            case "Mage_LuckStaff":
                return mageLuckDict;
            case "Mage_SSStaff":
                return mageSSDict;

            case "Racoon_SilverHat":
                return racoonSilverHatDict;
            case "Racoon_SilverRobe":
                return racoonSilverRobeDict;
            case "Racoon_SilverShirt":
                return racoonSilverShirtDict;
            case "Racoon_GoldHat":
                return racoonGoldHatDict;
            case "Racoon_GoldRobe":
                return racoonGoldRobeDict;
            case "Racoon_GoldShirt":
                return racoonGoldShirtDict;
            case "Racoon_PowerStaff":
                return racoonPowerDict;
            case "Racoon_LuckStaff":
                return racoonLuckDict;
            case "Racoon_SSStaff":
                return racoonSSDict;

            case "WhiteWitch_SilverHat":
                return wwSilverHatDict;
            case "WhiteWitch_SilverRobe":
                return wwSilverRobeDict;
            case "WhiteWitch_SilverShirt":
                return wwSilverShirtDict;
            case "WhiteWitch_GoldHat":
                return wwGoldHatDict;
            case "WhiteWitch_GoldRobe":
                return wwGoldRobeDict;
            case "WhiteWitch_GoldShirt":
                return wwGoldShirtDict;
            case "WhiteWitch_PowerStaff":
                return wwPowerDict;
            case "WhiteWitch_LuckStaff":
                return wwLuckDict;
            case "WhiteWitch_SSStaff":
                return wwSSDict;

            default:
                return null;
        }
    }

    /// <summary>
    /// Because the field is passed by ref, a null field is replaced by a fresh dictionary that the
    /// caller's field then holds. The list and its elements are read through .Count and .name
    /// without checks, so a null list or a null element throws.
    /// </summary>
    public void fillDictionary(List<Sprite> _spriteList, ref Dictionary<string, Sprite> _dict)
    {

        if (_dict == null)
        {
            _dict = new Dictionary<string, Sprite>();
        }

        for (int i = 0; i < _spriteList.Count; i++)
        {
            // The first sprite with a given name wins and later ones are skipped: a list with two
            // sprites named A and one named B yields two entries.
            if (!_dict.ContainsKey(_spriteList[i].name))
            {
                Debug.Log("Sprite added: " + _spriteList[i].name);
                _dict.Add(_spriteList[i].name, _spriteList[i]);

            }
            else
            {
                Debug.Log("XXXX Sprite not added (duplicated): " + _spriteList[i].name);
            }
        }
    }

    public Texture2D getPartResource(string partName)
    {
        // Returns the texture stored under partName, or null when there is none. A null partName
        // or an unassigned partsDict throws instead.
        Texture2D value = null;
        if (partsDict.TryGetValue(partName, out value))
        {
            return value;
        }
        else
        {
            return null;
        }
    }

    public Sprite getSpriteConverted(string partName)
    {
        Sprite sprite = null;
        try
        {
            Texture2D texture = getPartResource(partName);
            // The sprite covers the whole texture, has its pivot at the centre and uses 32 pixels
            // per unit, so a 64×32 texture gives a 2×1 unit sprite. Each call creates a new
            // Sprite.
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 32.0f);
        }
        catch (Exception)
        {
            sprite = null;
        }
        return sprite;
    }
}
