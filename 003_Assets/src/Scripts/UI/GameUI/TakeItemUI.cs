/*
 * Shows a popup that reveals an obtained item: assigning `item` builds the item's visual, and
 * `openEffect` then plays a box-opening sequence before showing it. Weapons and parts are shown by
 * spawning the weapon prefab and handing it to a camera tagged "UI_PIC_CAM", which renders it into
 * `_itemPicture`. Talismans use an atlas sprite and open the box at once. For weapons and parts,
 * the box opens only when `OnSuccedPhoto` is called after the photo. The static `instance` points
 * at the live popup from `Awake` until `OnDestroy`.
 */
using UnityEngine;
using System.Collections;
using GameInfo.Service;

public class TakeItemUI : MonoBehaviour {
	/// <summary>
	/// Box sprite that swaps between closed and open art during `openEffect`.
	/// </summary>
	public UISprite _boxSpr;
	/// <summary>
	/// Parent for the spawned box-open effect.
	/// </summary>
	public GameObject _root;
	/// <summary>
	/// Shown only once the box animation finishes.
	/// </summary>
	public GameObject _itemImage;
	public UITexture _itemPicture;
	public UISprite _itemSprite;
	/// <summary>
	/// Selects which box art `openEffect` uses; it must be set before `item`, because assigning
	/// `item` may start the animation at once.
	/// </summary>
	public E_GAMEITEM_TYPE _boxType;
	
	/// <summary>
	/// Holds the last popup that ran `Awake`; it is cleared when a popup is destroyed.
	/// </summary>
	private static TakeItemUI m_Instance = null;
	private ItemObject _item;
    /// <summary>
    /// The setter rebuilds the display on every assignment, so it must be given a non-null item.
    /// </summary>
    public ItemObject item { get { return _item; } set { 
			_item = value;
			resetItem();
		} }
	
	public static TakeItemUI instance { get { return m_Instance; } }
	
	/// <summary>
	/// Spawned weapon object that the photo camera renders.
	/// </summary>
	private GameObject _itemTarget;
	
	void Awake() {
		m_Instance = this;
	}
	
	void OnDestroy() {
		m_Instance = null;
	}
	
	/// <summary>
	/// Branches on item type. Weapon: spawns the weapon prefab from the weapon table with all four
	/// part slots at level 1, then requests a photo. Parts: looks up the owning weapon and slot in
	/// the parts table and spawns that weapon. Any other type is cast to `TalismanItem`.
	/// </summary>
	private void resetItem() {
		if(_item.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON) {
			int weaponID = (_item as WeaponItem)._weaponID;
			
			GameObject go = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath) as GameObject;
			_itemTarget = Instantiate(go) as GameObject;
			
			WeaponObject wo = _itemTarget.GetComponent<WeaponObject>();
			wo.weaponUID = _item.uID;

			// Every slot is set to level 1 so the weapon appears fully assembled.
			wo._partsLevel[0] = 1;
			wo._partsLevel[1] = 1;
			wo._partsLevel[2] = 1;
			wo._partsLevel[3] = 1;
			
			wo.UpdateParts();

			StartCoroutine(OnTakePicture());
		}else if(_item.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS) {
			int partsID = (_item as PartsItem)._partsID;
			int weaponID = CSVLoader<PartsTable>.instance.GetData()[partsID].weaponID;
			int partsType = CSVLoader<PartsTable>.instance.GetData()[partsID].type;
			
			GameObject prefab = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath) as GameObject;
			_itemTarget = Instantiate(prefab) as GameObject;
			WeaponObject wo = _itemTarget.GetComponent<WeaponObject>();
			// `_initData` is cleared before `UpdateParts` so the part levels set below are used.
			wo._initData = false;
			
			MeshRenderer[] objs = _itemTarget.GetComponentsInChildren<MeshRenderer>();
			WeaponParts[] parts = _itemTarget.GetComponentsInChildren<WeaponParts>();
			// Hides every mesh that is not a weapon part, so only parts can appear in the picture.
			foreach(MeshRenderer obj in objs) {
				if(obj.gameObject.GetComponent<WeaponParts>() == null) {
					obj.gameObject.SetActive(false);
				}
			}

			// Only the slot given by the part's `type` is raised to level 2, and the others are 0,
			// so only that part shows. A `type` outside 0–3 makes the index throw.
			wo._partsLevel[0] = 0;
			wo._partsLevel[1] = 0;
			wo._partsLevel[2] = 0;
			wo._partsLevel[3] = 0;
			wo._partsLevel[partsType] = 2;
			wo.UpdateParts();
			
			if(parts != null) {
				// Stops at the first active part. If that part's parent is also a part, the parent
				// is re-enabled so the child stays visible, but its own mesh is hidden.
				foreach(WeaponParts part in parts) {
					if(part.gameObject.activeSelf) {
						if(part.transform.parent != null && part.transform.parent.gameObject.GetComponent<WeaponParts>() != null) {
							part.transform.parent.gameObject.SetActive(true);
							part.transform.parent.gameObject.renderer.enabled = false;
						}
						break;
					}
				}
			}
			
			StartCoroutine(OnTakePicture());
		}else{
			// Example: talisman ID 7 gives sprite "pendant_7".
			_itemSprite.spriteName = "pendant_" + (_item as TalismanItem)._talismanID;
			_itemPicture.gameObject.SetActive(false);
			_itemSprite.gameObject.SetActive(true);
			
			StartCoroutine(openEffect());
		}
	}
	
	/// <summary>
	/// Swaps the sprite placeholder for the rendered picture, then opens the box.
	/// </summary>
	public void OnSuccedPhoto() {
		_itemPicture.gameObject.SetActive(true);
		_itemSprite.gameObject.SetActive(false);
		StartCoroutine(openEffect());
	}
	/// <summary>
	/// Waits until the photo camera reports `Ready`. If no target exists or no object has the tag,
	/// it ends without registering anything.
	/// </summary>
	protected IEnumerator OnTakePicture() {
		if(_itemTarget == null) {
			yield break;
		}
		
		GameObject camObject = GameObject.FindGameObjectWithTag("UI_PIC_CAM");
		if (camObject) {
			while(!camObject.GetComponent<TakePhotoCam>().Ready) {
				yield return null;
			}
			
			Camera photoCam = camObject.GetComponent<Camera>();
			if (photoCam) {
				// A 256×256 ARGB32 target with a 24-bit depth buffer is used for the photo.
				RenderTexture photoTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
				photoTex.filterMode = FilterMode.Bilinear;
				// Gives this widget its own material copy, so changing its texture does not alter
				// other widgets that share the original material.
				Material phothmat = new Material(_itemPicture.material);
				_itemPicture.material = phothmat;
				_itemPicture.mainTexture = photoTex;
				camObject.GetComponent<TakePhotoCam>().Add(this.gameObject, (RenderTexture)_itemPicture.mainTexture, _itemTarget);
			}
		}
	}
	
	/// <summary>
	/// Destroys the whole popup, and `OnDestroy` then clears `instance`.
	/// </summary>
	private void OnClickOK() {
		Destroy(gameObject);
	}
	
	// 효과
	private IEnumerator openEffect() {
		_itemImage.SetActive(false);
		_boxSpr.gameObject.SetActive(true);
		// Box types with no case keep whatever sprite is already set. Talisman boxes 3, 4 and 5
		// share the same art.
		switch(_boxType) {
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box3_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box3_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box1";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box1_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box1_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box2_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box2_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN4_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box2_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN5_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_box2_3";
				break;
		}
		
		
		GameObject effect = Resources.Load("Prefab/fx/fx_box_open") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		// The effect is placed at the root's origin with no local rotation and unit scale.
		effectClon.transform.parent = _root.transform;
		effectClon.transform.localPosition = Vector3.zero;
		effectClon.transform.localRotation = Quaternion.identity;
		effectClon.transform.localScale = Vector3.one;
		
		// The sequence lasts 1.5 s: closed box for 1.25 s, open box for 0.25 s, then the item.
		yield return new WaitForSeconds(1.25f);
		
		switch(_boxType) {
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen3_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_WEAPON3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen3_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen1";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen1_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_PARTS3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen1_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN1_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN2_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen2_2";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN3_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen2_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN4_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen2_3";
				break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_TALISMAN5_SUPPLY_BOX:
				_boxSpr.spriteName = "popup_boxopen2_3";
				break;
		}
		
		yield return new WaitForSeconds(0.25f);
		_boxSpr.gameObject.SetActive(false);
		_itemImage.SetActive(true);
	}
}
