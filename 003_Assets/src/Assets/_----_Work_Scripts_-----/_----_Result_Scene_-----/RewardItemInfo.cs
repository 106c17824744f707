/*
 * Fills a result-scene reward panel with the stats of a random weapon, part or talisman reward.
 * Init first calls ResetItemStat, then shows the stat group for the given type. It takes the
 * reward number from the randomreward list on the Zombie singleton and reads the matching rows
 * from CSV-loaded tables. Labels a type does not fill keep their reset text.
 */
using UnityEngine;

public class RewardItemInfo : MonoBehaviour {
	public GameObject _Desc;
	
	public UILabel _ItemName;
	public UILabel _ItemLevel;
	
	public GameObject _WeaponPartsInfo;
	public GameObject _TalismanInfo;
	
	public UILabel _ATK_txt;
	public UILabel _AMM_txt;
	public UILabel _RNG_txt;
	public UILabel _CRT_txt;
	
	public UILabel _HP_txt;
	public UILabel _DEF_txt;
	public UILabel _EVA_txt;
	public UILabel _REC_txt;
	
	/// <summary>
	/// Hides both stat groups and sets every label to its placeholder. This stops stats from a
	/// previously shown item lingering on labels the next Init leaves untouched.
	/// </summary>
	public void ResetItemStat()
	{
		_WeaponPartsInfo.SetActive(false);
		_TalismanInfo.SetActive(false);

		_ItemName.text = "None EquipItem";
		_ItemLevel.text = "Lv 0";

		_ATK_txt.text = "0";
		_AMM_txt.text = "0";
		_RNG_txt.text = "0";
		_CRT_txt.text = "0";

		_HP_txt.text = "0";
		_DEF_txt.text = "0";
		_EVA_txt.text = "0";
		_REC_txt.text = "0";
	}
	public void Init(RewardItemPressingInfo.ITEMTYPE itemType)
	{
		ResetItemStat();

		// Row 1 is the fallback: if randomreward has no entry of the requested type, row 1 of that
		// type's table is shown.
		int rewardid = 1;
		switch(itemType)
		{
		case RewardItemPressingInfo.ITEMTYPE.WEAPON:
			_WeaponPartsInfo.SetActive(true);
			        
			// The loop never breaks, so when several entries share the type, the last one's NO is
			// used.
			for(int i = 0; i < MonoSingleton<Zombie>.instance.randomreward.Count; i++)
			{
				if(MonoSingleton<Zombie>.instance.randomreward[i].type == RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON)
				{
					rewardid = MonoSingleton<Zombie>.instance.randomreward[i].NO;
				}
			}

			float atk = CSVLoader<RandomWeaponTable>.instance.GetData()[rewardid].Atk;
			
			// The random weapon row supplies a bonus attack and an itemID that keys the base
			// WeaponTable row.
			int ID = CSVLoader<RandomWeaponTable>.instance.GetData()[rewardid].itemID;
			float range = CSVLoader<WeaponTable>.instance.GetData()[ID].range;
			float cri = CSVLoader<WeaponTable>.instance.GetData()[ID].critical;
			float ammo = CSVLoader<WeaponTable>.instance.GetData()[ID].ammoCap;
			// Shown attack is the mean of min and max damage plus the bonus, e.g. min 10, max 20
			// and Atk 3 give 18.
			float damage = (CSVLoader<WeaponTable>.instance.GetData()[ID].damege_min + 
			                    CSVLoader<WeaponTable>.instance.GetData()[ID].damege_max) * 0.5f;
			
			damage += atk;
			
			_ItemName.text = (CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[ID].nameID]).desc;
			_ItemLevel.text = "Lv 0";
			
			_ATK_txt.text = damage.ToString();
			_AMM_txt.text = ammo.ToString();
			_RNG_txt.text = range.ToString();
			_CRT_txt.text = cri.ToString();
			
			break;
		case RewardItemPressingInfo.ITEMTYPE.PARTS:
			_WeaponPartsInfo.SetActive(true);

			for(int i = 0; i < MonoSingleton<Zombie>.instance.randomreward.Count; i++)
			{
				if(MonoSingleton<Zombie>.instance.randomreward[i].type == RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS)
				{
					rewardid = MonoSingleton<Zombie>.instance.randomreward[i].NO;
				}
			}

			int itemid = CSVLoader<RandomPartsTable>.instance.GetData()[rewardid].ItemID;
			
			float value = CSVLoader<RandomPartsTable>.instance.GetData()[rewardid].Value;
			int partstype = CSVLoader<PartsTable>.instance.GetData()[itemid].type;
			// The part type picks the single label that gets Value. Any other type leaves all four
			// labels at "0", and name and level stay at their reset text.
			switch(partstype)
			{
			case 0:
				_RNG_txt.text = value.ToString();
				break;
			case 1:
				_ATK_txt.text = value.ToString();
				break;
			case 2:
				_CRT_txt.text = value.ToString();
				break;
			case 3:
				_AMM_txt.text = value.ToString();
				break;
			}
			break;
		case RewardItemPressingInfo.ITEMTYPE.TALISMAN:
			_TalismanInfo.SetActive(true);

			for(int i = 0; i < MonoSingleton<Zombie>.instance.randomreward.Count; i++)
			{
				if(MonoSingleton<Zombie>.instance.randomreward[i].type == RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN)
				{
					rewardid = MonoSingleton<Zombie>.instance.randomreward[i].NO;
				}
			}
			
			
			_HP_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[rewardid].hp.ToString();
			
			_DEF_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[rewardid].def.ToString();
			
			// The EVA label shows the cbt column and the REC label shows agi.
			_EVA_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[rewardid].cbt.ToString();
			
			_REC_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[rewardid].agi.ToString();
			
			break;
		}
	}






}
