/*
 * Shows a preview of one inventory item, chosen by setting uid, which rebuilds the display at once
 * through reset. A weapon is instantiated from its WeaponTable prefab path, wrapped in a new
 * holder placed from its mesh bounds, rotated and moved to the 2DGUI layer. A part instead shows a
 * sprite picked by its part type. Each rebuild first destroys the previous holder, so at most one
 * weapon preview exists.
 */
using UnityEngine;
using Jalvalio;

public class UI_Popup_Item : MonoSingleton<UI_Popup_Item>
{
    int _uid;
    /// <summary>
    /// Must be assigned and carry a UISprite, because reset hides it on every call and only the
    /// parts branch shows it again.
    /// </summary>
    public GameObject _itemSpr;
    /// <summary>
    /// Parent of the instantiated weapon, so destroying it removes the weapon too.
    /// </summary>
    GameObject _itemObject;

    public int uid
    {
        set
        {
            // The field is stored before reset runs because reset reads uid; assigning the same
            // value again still rebuilds.
            _uid = value;
            reset();
        }
        get
        {
            return _uid;
        }
    }

    void reset()
    {
        if (_itemObject)
        {
            // Immediate destruction keeps the old preview from overlapping the new one for the
            // rest of the frame.
            DestroyImmediate(_itemObject);
        }
        GameObject _object = null;
        _itemSpr.SetActive(false);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
        {
            WeaponItem weaponItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid] as WeaponItem;
            GameObject weaponPrefab = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponItem._weaponID].prefabPath) as GameObject;
            _object = Instantiate(weaponPrefab) as GameObject;
            WeaponObject weaponObject = _object.GetComponent<WeaponObject>();
            weaponObject.weaponUID = uid;
            // Each of the four part slots is set to level 1 before UpdateParts applies them.
            weaponObject._partsLevel[0] = 1;
            weaponObject._partsLevel[1] = 1;
            weaponObject._partsLevel[2] = 1;
            weaponObject._partsLevel[3] = 1;
            weaponObject.UpdateParts();
        }
        else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
        {
            int _partsType = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid] as PartsItem)._partsType;
            // Types 0 to 3 map to part_A to part_D; any other value leaves the sprite hidden.
            switch (_partsType)
            {
                case 0:
                    _itemSpr.SetActive(true);
                    _itemSpr.GetComponent<UISprite>().spriteName = "part_A";
                    break;
                case 1:
                    _itemSpr.SetActive(true);
                    _itemSpr.GetComponent<UISprite>().spriteName = "part_B";
                    break;
                case 2:
                    _itemSpr.SetActive(true);
                    _itemSpr.GetComponent<UISprite>().spriteName = "part_C";
                    break;
                case 3:
                    _itemSpr.SetActive(true);
                    _itemSpr.GetComponent<UISprite>().spriteName = "part_D";
                    break;
            }
        }

        if (_object != null)
        {
            MeshFilter[] meshfilterArray = _object.GetComponentsInChildren<MeshFilter>();
            Bounds b = new Bounds(Vector3.zero, Vector3.zero);
            // The first vertex seeds the bounds, so the origin used to construct b is never
            // wrongly included.
            bool _first = true;
            foreach (MeshFilter meshfilter in meshfilterArray)
            {
                foreach (Vector3 t_vec in meshfilter.mesh.vertices)
                {
                    if (_first)
                    {
                        _first = false;
                        // Vertices are offset only by each mesh's localPosition; child rotation
                        // and scale are not applied.
                        b.center = meshfilter.gameObject.transform.localPosition + t_vec;
                        b.extents = Vector3.zero;
                    }
                    else
                    {
                        b.Encapsulate(meshfilter.gameObject.transform.localPosition + t_vec);
                    }
                }
            }

            _itemObject = new GameObject("WEAPON_ITEM");
            // Bounds axes are reordered as (y, -z, x) with offsets 0.15 and -1.0; a centre of
            // (0.5, 0.2, 0.1) gives an offset of (0.2, 0.05, -0.5).
            _itemObject.transform.localPosition = transform.position + new Vector3(b.center.y, -b.center.z + 0.15f, b.center.x - 1.0f);
            _itemObject.transform.localScale = Vector3.one;
            _itemObject.transform.localRotation = Quaternion.identity;
            // With no parent yet, localPosition was a world position, and assigning the parent
            // keeps that world position.
            _itemObject.transform.parent = transform;
            _itemObject.transform.eulerAngles = new Vector3(270.0f, 90.0f, 0.0f);

            // The weapon sits at the holder's origin without its own rotation or scale, so only
            // the holder's transform places it.
            _object.transform.parent = _itemObject.transform;
            _object.transform.localPosition = Vector3.zero;
            _object.transform.localRotation = Quaternion.identity;
            _object.transform.localScale = Vector3.one;
            // Setting a parent's layer does not change its children, so the whole hierarchy is
            // walked.
            ChangeLayerRecursively(_itemObject.transform, "2DGUI");
        }
    }


    void ChangeLayerRecursively(Transform transform, string name)
    {
        transform.gameObject.layer = LayerMask.NameToLayer(name);

        foreach (Transform tr in transform)
        {
            ChangeLayerRecursively(tr, name);
        }
    }
}
