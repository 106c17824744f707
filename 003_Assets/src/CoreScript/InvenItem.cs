/*
 * An inventory slot widget that shows one item and its state. Setting itemUID looks the item up in
 * the user's item collection and shows or hides the in-use marker, with the rule depending on the
 * item's type. Setting selected swaps the background sprite and the selection highlight. Setting
 * spriteName shows a sprite instead of the texture. Assigning a new non-null target starts a
 * coroutine that waits for the tagged photo camera, gives the slot its own 256x256 render texture
 * and material, and registers with TakePhotoCam. OnSuccedPhoto then reveals the texture, and the
 * slot releases its render texture when it is replaced or destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvenItem : MonoBehaviour 
{
    public UITexture _itemImage = null;
    public UISprite _itemSprite = null;
    public UISprite _itemImageBack = null;
    public UISprite _itemImageSelect = null;
    public UISprite _itemImageUsed = null;
    public UILabel _itemName;

    /// <summary>
    /// -1 marks an empty slot. Both itemUID and selected check for it.
    /// </summary>
    private int _itemUID = -1;
    private int _itemType = 0;
    private string _spriteName = string.Empty;
    private bool _selected = false;
    private GameObject _target = null;
    private RenderTexture _photoTex = null;

    public int itemType 
    {
        get { return this._itemType; }
        set
        {
            this._itemType = value;
        }
    }

    public string spriteName
    {
        get { return _spriteName; }
        set
        {
            _spriteName = value;
            // An empty name hides the sprite but leaves _itemImage as it was.
            if(_spriteName != string.Empty)
            {
                if(_itemImage != null)
                    _itemImage.gameObject.SetActive(false);
                _itemSprite.gameObject.SetActive(true);
                _itemSprite.spriteName = _spriteName;
            }
            else
            {
                _itemSprite.gameObject.SetActive(false);
            }
        }
    }
    public int itemUID
	{
		get { return _itemUID; }
		set
		{
			_itemUID = value;
			// Assigning -1 clears the slot: it hides the texture, selection and used marker and
			// sets the "inven_none" background.
			if(_itemUID == -1)
			{
                if (_itemImage != null)
                    _itemImage.gameObject.SetActive(false);
				_itemImageBack.spriteName = "inven_none";
				_itemImageSelect.gameObject.SetActive(false);
                _itemImageUsed.gameObject.SetActive(false);
			}
            else
            {
                // The UID indexes GetItems(). Types other than weapon, parts and talisman leave
                // the used marker unchanged. Weapons and talismans count as equipped when _useUID
                // is nonzero. Parts count as unequipped only at -1, so a part with _useUID 0 shows
                // as used.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
                {
                    WeaponItem item = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem;

                    if(item._useUID == 0)
                    {
                        _itemImageUsed.gameObject.SetActive(false);
                    }
                    else
                    {
                        _itemImageUsed.gameObject.SetActive(true);
                    }
                }
                else if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
                {
                    PartsItem uid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as PartsItem;
                    if(uid._useUID == -1)
                    {
                        _itemImageUsed.gameObject.SetActive(false);
                    }
                    else
                    {
                        _itemImageUsed.gameObject.SetActive(true);
                    }
                }
                else if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN)
                {
                    TalismanItem talisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as TalismanItem;
                    if (talisman._useUID == 0)
                    {
                        _itemImageUsed.gameObject.SetActive(false);
                    }
                    else
                    {
                        _itemImageUsed.gameObject.SetActive(true);
                    }
                }
            }
		}
	}

    public bool selected
    {
        get { return _selected; }
        set
        {
            _selected = value;
            // A slot counts as filled if it has a UID or a positive itemType. For example, UID -1
            // with itemType 2 still gets the selected or normal background.
            if (_itemUID > -1 || _itemType > 0)
            {
                if (_selected)
                    _itemImageBack.spriteName = "inven_list_sel";
                else
                    _itemImageBack.spriteName = "inven_list_nor";

                _itemImageSelect.gameObject.SetActive(_selected);
            }
            else
            {
                if (_itemImage != null)
                    _itemImage.gameObject.SetActive(false);

                _itemImageBack.spriteName = "inven_none";
                _itemImageSelect.gameObject.SetActive(false);
            }
        }
    }

    public GameObject target
    {
        get { return _target; }
        set
        {
            // A photo is taken only when the target changes to a different non-null object.
            // Assigning the same object again does nothing, and null hides the texture.
            if (_target != value && value != null)
            {
                _target = value;
                StartCoroutine(OnTakePicture());
            }
            else if(value == null)
            {
                if(_itemImage!=null)
                    _itemImage.gameObject.SetActive(false);
            }
            _target = value;
        }
    }

    void OnDestroy()
    {
        // Frees the render texture's GPU memory when the slot is destroyed.
        if (_photoTex != null)
            _photoTex.Release();
    }

    public void OnSuccedPhoto()
    {
        if (_itemImage != null)
            _itemImage.gameObject.SetActive(true);
    }

    protected IEnumerator OnTakePicture()
	{
        // Without a texture widget there is nowhere to show the photo, so no camera work is done.
        if (_itemImage == null) yield break;

		GameObject camObject = GameObject.FindGameObjectWithTag("UI_PIC_CAM");
		if( camObject )
		{
            // Polls once per frame until the camera reports Ready. If no object has the tag, the
            // coroutine ends and the texture stays hidden.
            while (camObject.GetComponent<TakePhotoCam>().Ready == false)
            {
                yield return null;
            }

			Camera photoCam = camObject.GetComponent<Camera>();
			
			if( photoCam )
			{
                // Releases and destroys the previous texture, so repeated target changes do not
                // pile up render textures.
                if (_photoTex != null)
                {
                    _photoTex.Release();
                    Destroy(_photoTex);
                }
                RenderTexture photoTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
                _photoTex = photoTex;
                photoTex.filterMode = FilterMode.Bilinear;
                // A copy of the material gives this slot its own material, so setting its texture
                // does not alter the shared one.
                Material phothmat = new Material(_itemImage.material);
                _itemImage.material = phothmat;
				_itemImage.mainTexture = photoTex;
				
                camObject.GetComponent<TakePhotoCam>().Add(this.gameObject, _itemImage.mainTexture as RenderTexture, _target);
			}
		}
	}
}
