/*
 * Shows one owned item in the lobby equipment grid: a picture of the target object rendered into
 * its own render texture, a marker for items already in use, and five stat labels. Setting target
 * starts OnTakePicture, which waits for the tagged photo camera and then hands it this object, the
 * texture and the target. The image stays hidden until OnSuccedPhoto shows it. Setting itemUID
 * reads the item from UserDataMgr and fills the labels, and OnDestroy releases the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyEquipItem : MonoBehaviour
{
	public UITexture _itemImage;
	public UILabel _itemImageUsed;
	private GameObject _target;
	private RenderTexture _photoTex;
	public UILabel[] _optionName;
	public UILabel[] _optionValue;
	public GameObject[] _optionLevel;
	public UISprite _itemImageSelect;

	private bool _selected; 
	
	public bool selected 
	{
		set {
			_selected = value;
			_itemImageSelect.gameObject.SetActive(_selected);
		}
		get {
			return (_selected);
		}
	}
	
	/// <summary>
	/// Only a new non-null target triggers a new picture. Assigning the same object again leaves
	/// the current image as it is, and assigning null just hides the image.
	/// </summary>
	public GameObject target 
	{
		set {
			if(_target != value && value != null)
			{
				_target = value;

				_itemImage.gameObject.SetActive(false);
				
				StartCoroutine(OnTakePicture());
			}
			else if(value == null && _itemImage != null)
				_itemImage.gameObject.SetActive(false);
			
			_target = value;
		}
		get {
			return (_target);
		}		
	}
	
	/// <summary>
	/// Releases the render texture made in OnTakePicture; a component that never got a picture has
	/// none to release.
	/// </summary>
	void OnDestroy()
	{
		if(_photoTex != null)
			_photoTex.Release();
	}

	public void OnSuccedPhoto()
	{
		if(_itemImage != null)
		{	
			_itemImage.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Polls once per frame until the TakePhotoCam on the object tagged UI_PIC_CAM reports Ready.
	/// If no such object or Camera exists, no texture is made and the image stays hidden.
	/// </summary>
	protected IEnumerator OnTakePicture()
	{
		if(_itemImage == null)
			yield break;
		
		GameObject camObject = GameObject.FindGameObjectWithTag("UI_PIC_CAM");
		
		if(camObject)
		{
			while(!camObject.GetComponent<TakePhotoCam>().Ready)
			{
				yield return null;
			}
			
			Camera photoCam = camObject.GetComponent<Camera>();
			
			if(photoCam)
			{ 
				// A 256x256 colour target with a 24-bit depth buffer, kept in _photoTex so
				// OnDestroy can release it.
				RenderTexture photoTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
				_photoTex = photoTex;

                photoTex.filterMode = FilterMode.Bilinear;
                // A per-item copy of the material, so assigning this item's texture does not
                // change other widgets that use the original material.
                Material phothmat = new Material(_itemImage.material);
				_itemImage.material = phothmat;
				_itemImage.mainTexture = photoTex;

				
				camObject.GetComponent<TakePhotoCam>().Add(this.gameObject, _itemImage.mainTexture as RenderTexture, _target);
			}
		}
	}
	
	void Start ()
	{
		selected = false;
	}

	private int _itemUID = -1;

	public int itemUID
	{
		get 
		{
			return _itemUID;
		}

		set 
		{
			_itemUID = value;
			
			_optionName[0].text = CSVLoader<GameTextTable>.instance.GetData()[60016].desc;
			_optionName[1].text = CSVLoader<GameTextTable>.instance.GetData()[60020].desc;
			_optionName[2].text = CSVLoader<GameTextTable>.instance.GetData()[60019].desc;
			_optionName[3].text = CSVLoader<GameTextTable>.instance.GetData()[60018].desc;
			_optionName[4].text = CSVLoader<GameTextTable>.instance.GetData()[60017].desc;
			
			// Each branch checks the item's own free marker: a weapon counts as unused at _useUID
			// 0, and a part counts as unused at -1.
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
			{
				if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._useUID == 0)
				{
					_itemImageUsed.gameObject.SetActive(false);
				}
				else
				{
					_itemImageUsed.gameObject.SetActive(true);
					_itemImageUsed.text = CSVLoader<GameTextTable>.instance.GetData()[60028].desc;
				}
				
				_optionValue[0].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._ATT.ToString();
				_optionValue[1].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._RANGE.ToString();
				_optionValue[2].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._ROF.ToString();
				_optionValue[3].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._CRI.ToString();
				_optionValue[4].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as WeaponItem)._AMMO.ToString();
			}
			else if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
			{
				if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as PartsItem)._useUID == -1)
				{
					_itemImageUsed.gameObject.SetActive(false);
				}
				else
				{
					_itemImageUsed.gameObject.SetActive(true);
					_itemImageUsed.text = CSVLoader<GameTextTable>.instance.GetData()[60028].desc;
				}

                // A part affects one stat. All five values read 0 except the slot named by the
                // parts table type; for example, type 2 puts _value into _optionValue[2].
                for (int i = 0; i < 5; i++)
                {
					_optionValue[i].text = "0";
                }

				int type = CSVLoader<PartsTable>.instance.GetData()[((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID]) as PartsItem)._partsID].type;

				_optionValue[type].text = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_itemUID] as PartsItem)._value.ToString();
			}
		}
	}
}
