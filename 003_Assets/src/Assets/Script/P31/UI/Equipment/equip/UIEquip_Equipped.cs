/*
 * Shows the stats of the weapon held by the squad member selected in the squad list. The first
 * OnEnable does nothing; after each OnDisable, the next enable reloads once. The reload finds the
 * player, then their weapon item, then that weapon's table row. It fills the title from the text
 * table, and UpdatUseItem fills the stat labels from the same row.
 */
using UnityEngine;

public class UIEquip_Equipped : MonoSingleton< UIEquip_Equipped >
{
	public UILabel		ItemTitle;
	public UILabel 		ItemLvl;
	public UILabel 		ItemPrice;
	public UILabel		ItemRequiredLv;
	
	public UILabel		UseAMM;
	public UILabel		UseDMG;
	public UILabel		UseCRI;
	public UILabel 		UseRNG;
	public UILabel 		UseROF;
	
	public UILabel		UseAttribute01;
	public UILabel		UseAttribute02;
	public UILabel		UseAttribute03;
	public UILabel		UseAttribute04;
	public UILabel		UseAttribute05;
	public UILabel		UseAttribute06;
	public UILabel		UseAttribute07;
	
	
	public UISprite		itemType;
	public UISprite 	itemTypeIcon;
	
	public UITexture	itemPic;
	
	/// <summary>
	/// Starts false, so the first enable skips the reload; OnDisable sets it so the next enable
	/// refreshes.
	/// </summary>
	bool				Equipped;
	
	private int	_selectItemType;
	
	private int _playerIndex = -1;
	
	public int selectItemType
	{
		get { return this._selectItemType; }	
		set { this._selectItemType = value; }	
	}
	
	void OnEnable()
	{
		if( Equipped == true )
		{
			OnRecvItemALL();
		
			Equipped = false;
		}
	}

	void OnDisable()
	{
		Equipped = true;
	}

	void Start()
	{
		selectItemType = 0;
	}

	void OnRecvItemALL()
	{
		// The index comes from the UISquad_Item on the squad list's currently selected object.
		_playerIndex = MonoSingleton< UISquad_List >.instance.selectObject.GetComponent< UISquad_Item >().playerIndex;
		
		int currentMemberUID = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._charID;
		int currentWeaponUID = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._weapon1ID;
		// _weapon1ID keys the user's item collection; the WeaponItem's _weaponID keys WeaponTable.
		int currentItemUID = ( UserDataMgr.instance.userGameInfo.GetItems()[ currentWeaponUID ] as WeaponItem )._weaponID;
			
		// The weapon row's nameID keys the text table, whose desc becomes the title.
		ItemTitle.text = CSVLoader< GameTextTable >.instance.GetData()[ CSVLoader< WeaponTable >.instance.GetData()[ currentItemUID ].nameID ].desc;

		UpdatUseItem( currentItemUID );
	}
	
	public void UpdatUseItem( int UseItemUID )
	{
        int DMGtotalMax = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].damege_max;
        int DMGtotalMin = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].damege_min;

		// Shown damage is the mean of minimum and maximum: 10 and 15 give 12.5.
		double DMGtotal = (DMGtotalMax + DMGtotalMin)*0.5;

		int Cri = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].critical;
		float RNG = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].range;
		int AMM = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].ammoCap;
		float ROF = CSVLoader< WeaponTable >.instance.GetData()[ UseItemUID ].rateOfFire;
		
		UseDMG.text = DMGtotal.ToString();
        UseCRI.text = Cri.ToString();
        UseRNG.text = RNG.ToString();
		UseAMM.text = AMM.ToString();
		UseROF.text = ROF.ToString();
	}
}
