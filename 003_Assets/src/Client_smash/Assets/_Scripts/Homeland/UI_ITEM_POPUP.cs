/*
 * Fills and plays an item reveal popup with two child objects: an opening box view and an item
 * stats view. A caller sets the box sprite, the title and the stats, then activates the popup.
 * OnEnable then runs a timed coroutine that shows the box, then the stats, then hides the box
 * again. Weapon and parts stats are read from CSV tables keyed by the given id. The OK button
 * hides both children and the popup, so the next activation starts from a hidden state.
 */
using UnityEngine;
using System.Collections;

public class UI_ITEM_POPUP : MonoBehaviour
{
    /// <summary>
    /// Holds the labels ItemName, ATK_Txt, AMM_Txt, RNG_Txt, CRT_Txt and ItemType and the UISprite
    /// ItemSprite, each found by child name.
    /// </summary>
    public GameObject _ItemInfoPopup;
    public GameObject _OpenPopup;

    /// <summary>
    /// Runs each time the object becomes active, so every activation replays the whole open
    /// sequence.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(PlayOpenEffect());
    }

    /// <summary>
    /// Only weapon and parts set a box sprite; any other type leaves the previous sprite on
    /// BoxSprite.
    /// </summary>
    public void SetOpenPopupItemSprite(E_NORDEREN_OBJECT_TYPE e_norderen_object_type)
    {
        switch (e_norderen_object_type)
        {
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON:
                _OpenPopup.transform.FindChild("BoxSprite").GetComponent<UISprite>().spriteName = "box_weapon";
                break;
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS:
                _OpenPopup.transform.FindChild("BoxSprite").GetComponent<UISprite>().spriteName = "box_parts";
                break;
        }
    }

    private IEnumerator PlayOpenEffect()
    {
        yield return null;
        _OpenPopup.SetActive(true);
        // From activation the box appears after one frame and the stats 0.8 s later. The box is
        // hidden 2.2 s after that, about 3.0 s in all.
        yield return new WaitForSeconds(0.8f);

        _ItemInfoPopup.SetActive(true);
        yield return new WaitForSeconds(2.2f);

        _OpenPopup.SetActive(false);
    }

    void ResetPopup()
    {
        _OpenPopup.SetActive(false);
        _ItemInfoPopup.SetActive(false);
    }

    public void ItemPopupOKBtn()
    {
        ResetPopup();
        // Deactivating the object stops its coroutine in Unity. ResetPopup has already hidden both
        // children, so the next OnEnable reveals them again in order.
        gameObject.SetActive(false);
    }

    public void SetItemPopupInfo(int id, int atk, int amm, int cri, int rng, E_NORDEREN_OBJECT_TYPE e_norderen_object_type)
    {
        // All four stat labels start at "0", so a parts item, which fills only one of them, shows
        // zero for the other three.
        ResetInfo();

        switch (e_norderen_object_type)
        {
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON:

                // id indexes RandomWeaponTable, and its itemID then indexes WeaponTable for range,
                // critical, ammo and damage.
                float tempAtk = CSVLoader<RandomWeaponTable>.instance.GetData()[id].Atk;
                int itemID = CSVLoader<RandomWeaponTable>.instance.GetData()[id].itemID;
                float tempRange = CSVLoader<WeaponTable>.instance.GetData()[itemID].range;
                float tempCritical = CSVLoader<WeaponTable>.instance.GetData()[itemID].critical;
                float tempAmmoMax = CSVLoader<WeaponTable>.instance.GetData()[itemID].ammoCap;
                
                // The shown attack is the midpoint of the weapon's damage range plus the random
                // Atk bonus: min 10, max 20 and Atk 5 give 15 + 5 = 20.
                float tempDamage = ( (CSVLoader<WeaponTable>.instance.GetData()[itemID].damege_min + CSVLoader<WeaponTable>.instance.GetData()[itemID].damege_max ) * 0.5f);

                tempDamage = tempDamage + tempAtk;

                _ItemInfoPopup.transform.FindChild("ItemName").GetComponent<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[itemID].nameID].desc;
                _ItemInfoPopup.transform.FindChild("ATK_Txt").GetComponent<UILabel>().text = tempDamage.ToString();
                _ItemInfoPopup.transform.FindChild("AMM_Txt").GetComponent<UILabel>().text = tempAmmoMax.ToString();
                _ItemInfoPopup.transform.FindChild("RNG_Txt").GetComponent<UILabel>().text = tempRange.ToString();
                _ItemInfoPopup.transform.FindChild("CRT_Txt").GetComponent<UILabel>().text = tempCritical.ToString();

                int useChar = CSVLoader<WeaponTable>.instance.GetData()[itemID].useChar;

                // Weapon sprites are named by the weapon's useChar with the suffix _4, so useChar
                // 12 gives "12_4".
                _ItemInfoPopup.transform.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = useChar.ToString() + "_4";
                _ItemInfoPopup.transform.FindChild("ItemSprite").GetComponent<UISprite>().MakePixelPerfect();
                 
                
                break;
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS:

                // id indexes RandomPartsTable, and its ItemID indexes PartsTable, whose type picks
                // the one stat label that receives Value.
                int tempPartItemID = CSVLoader<RandomPartsTable>.instance.GetData()[id].ItemID;
                float tempValue = CSVLoader<RandomPartsTable>.instance.GetData()[id].Value;
                int tempType = CSVLoader<PartsTable>.instance.GetData()[tempPartItemID].type;
                
                _ItemInfoPopup.transform.FindChild("ItemName").GetComponent<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[tempPartItemID].nameID].desc;
                // Type 0 goes to range, 1 to attack, 2 to critical and 3 to ammo; any other type
                // leaves all four labels at "0".
                switch (tempType)
                {
                    case 0:
                        _ItemInfoPopup.transform.FindChild("RNG_Txt").GetComponent<UILabel>().text = tempValue.ToString();
                        break;
                    case 1:
                        _ItemInfoPopup.transform.FindChild("ATK_Txt").GetComponent<UILabel>().text = tempValue.ToString();
                        break;
                    case 2:
                        _ItemInfoPopup.transform.FindChild("CRT_Txt").GetComponent<UILabel>().text = tempValue.ToString();
                        break;
                    case 3:
                        _ItemInfoPopup.transform.FindChild("AMM_Txt").GetComponent<UILabel>().text = tempValue.ToString();
                        break;
                    default:
                        break;
                }
                
                // The part's weaponID links back to WeaponTable, so the sprite uses that weapon's
                // useChar: useChar 12 with type 2 gives "12_2".
                int tempWeaponID = CSVLoader<PartsTable>.instance.GetData()[tempPartItemID].weaponID;
                int tempChar = CSVLoader<WeaponTable>.instance.GetData()[tempWeaponID].useChar;

                _ItemInfoPopup.transform.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = tempChar.ToString() + "_" + tempType.ToString();
                _ItemInfoPopup.transform.FindChild("ItemSprite").GetComponent<UISprite>().MakePixelPerfect();


                break;
        }
    }
    

    /// <summary>
    /// As with the box sprite, other object types leave the ItemType label unchanged.
    /// </summary>
    public void SetItemPopupTitle(E_NORDEREN_OBJECT_TYPE e_norderen_object_type)
    {
        switch (e_norderen_object_type)
        {
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON:
                _ItemInfoPopup.transform.FindChild("ItemType").GetComponent<UILabel>().text = "WEAPON";
                break;
            case E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS:
                _ItemInfoPopup.transform.FindChild("ItemType").GetComponent<UILabel>().text = "PARTS";
                break;
        }
    }

    void ResetInfo()
    {
        _ItemInfoPopup.transform.FindChild("RNG_Txt").GetComponent<UILabel>().text = "0";
        _ItemInfoPopup.transform.FindChild("ATK_Txt").GetComponent<UILabel>().text = "0";
        _ItemInfoPopup.transform.FindChild("CRT_Txt").GetComponent<UILabel>().text = "0";
        _ItemInfoPopup.transform.FindChild("AMM_Txt").GetComponent<UILabel>().text = "0";
    }
}
