/*
 * Turns the locally held user and item data into request packets for the NordeRen server and hands
 * each one to _norderenMgr, with onNordeRenCallbackResult as its callback and the user's auth ID
 * attached. SendUserItem sends equip changes; it writes an entry for the newly equipped weapon,
 * part or talisman and, when one already sits in that place, a second entry that unequips it. The
 * box handlers roll a random weapon, part or talisman from the CSV tables, send it as a new
 * object, then consume one box and refresh item info, in that order. The remaining Send methods
 * are thin wrappers that only run when an auth ID is set.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalvalio.Base;
using Jalvalio.Run;
using Jalvalio.Data;
using Jalvalio.Packet;
using System;
using Jalvalio.Constants;

public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
	/// <summary>
	/// Equips item uid onto useuid. For weapons and talismans useuid is matched against players,
	/// but for parts it is read as a weapon's item uid. The item at uid must be of the class
	/// matching etype, or the cast in its case fails.
	/// </summary>
	public void SendUserItem(int uid, int useuid, E_NORDEREN_OBJECT_TYPE etype)
	{
		// Unknown item uids are ignored, and nothing is sent, not even the item info refresh at
		// the end.
		if(!UserDataMgr.instance.userGameInfo.itemInfo.ContainsKey(uid))
			return;
		
		ObjectDataPacket object_pkt = new ObjectDataPacket();
		object_pkt.setmCallbackResult(onNordeRenCallbackResult);
		object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
		
		switch(etype)
		{
		case E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON:
			{
				WeaponItem sendupdateitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[uid];
					// Entry for the weapon being equipped, with CHARID set to the new owner. The
					// float stats are sent as fixed-point ints: each is multiplied by 100 and
					// truncated, so an _ATT of 12.5 becomes 1250 and 0.157 becomes 15.
					ObjectInfo info = new ObjectInfo(2, sendupdateitem.objectID);
				info.setmIdx(uid);
				info.setDataToInt("ID", sendupdateitem._weaponID);
				info.setDataToInt("CHARID", useuid);
				info.setDataToInt("A", (int)(sendupdateitem._ATT*100f));
				info.setDataToInt("AM", (int)(sendupdateitem._AMMO*100f));
				info.setDataToInt("C", (int)(sendupdateitem._CRI*100f));
				info.setDataToInt("R", (int)(sendupdateitem._ROF*100f));
				info.setDataToInt("D", (int)(sendupdateitem._RANGE*100f));
				info.setDataToInt("GRADE", sendupdateitem.grade);
				info.setDataToInt("RANK", sendupdateitem.rank);
				
				object_pkt.addObjectSet(info);
				
				// A result of -1 means useuid is not a known player, so only the single entry
				// above is sent.
				int playerIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex(useuid);
				if(playerIndex!=-1)
				{
					// A _weapon1ID above -1 is the uid of the weapon the player holds now. That
					// weapon goes into the same packet with CHARID 0, so the old item is released
					// in the same request that equips the new one.
					int weaponUID = UserDataMgr.instance.userGameInfo.GetPlayer(playerIndex)._weapon1ID;
					if(weaponUID>-1)
					{
						sendupdateitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[weaponUID];
						
						info = new ObjectInfo(2, sendupdateitem.objectID);
						info.setmIdx(sendupdateitem.uID);
						info.setDataToInt("ID", sendupdateitem._weaponID);
						info.setDataToInt("CHARID", 0);
						info.setDataToInt("A", (int)(sendupdateitem._ATT*100f));
						info.setDataToInt("AM", (int)(sendupdateitem._AMMO*100f));
						info.setDataToInt("C", (int)(sendupdateitem._CRI*100f));
						info.setDataToInt("R", (int)(sendupdateitem._ROF*100f));
						info.setDataToInt("D", (int)(sendupdateitem._RANGE*100f));
						info.setDataToInt("GRADE", sendupdateitem.grade);
						info.setDataToInt("RANK", sendupdateitem.rank);
						
						object_pkt.addObjectSet(info);
					}
				}
				
				_norderenMgr.addRequest(object_pkt);
				break;
			}
		case E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS:
			{
				// Parts use object code 4 and carry the owning weapon's uid in WEAPONUID rather
				// than a character id.
				PartsItem sendupdateitem = (PartsItem)UserDataMgr.instance.userGameInfo.itemInfo[uid];
				ObjectInfo info = new ObjectInfo(4, sendupdateitem.objectID);
				info.setmIdx(uid);
				
				WeaponItem weaponinfo = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[useuid];
				
				// The part's _partsID is rewritten to the first PartsTable row whose type matches
				// the part and whose weaponID matches the target weapon. This changes the cached
				// item itself, not only the packet. If no row matches, the old _partsID is kept.
				// The break exits only this foreach.
				foreach(var one in CSVLoader<PartsTable>.instance.GetData())
				{
					if(one.Value.type == sendupdateitem._partsType)
					{
						if(one.Value.weaponID == weaponinfo._weaponID)
						{
							sendupdateitem._partsID = one.Key;
							break;
						}
					}
				}
				
				info.setDataToInt("ID", sendupdateitem._partsID);
				info.setDataToInt("WEAPONUID", useuid);
				info.setDataToInt("VALUE", (int)(sendupdateitem._value*100f));
				info.setDataToInt("GRADE", sendupdateitem.grade);
				info.setDataToInt("RANK", sendupdateitem.rank);
				info.setDataToInt("TYPE", sendupdateitem._partsType);
				
				object_pkt.addObjectSet(info);
				
				// The table type of the resolved part picks one of the weapon's four slots, 0 to
				// 3. Any other type adds no second entry.
				int type = CSVLoader<PartsTable>.instance.GetData()[sendupdateitem._partsID].type;
				switch(type)
				{
				case 0:
					{
						WeaponItem useitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[useuid];
						if(useitem._parts0UID>-1)
						{
							sendupdateitem = (PartsItem)UserDataMgr.instance.userGameInfo.itemInfo[useitem._parts0UID];
							info = new ObjectInfo(4, sendupdateitem.objectID);
							info.setmIdx(sendupdateitem.uID);
							info.setDataToInt("ID", sendupdateitem._partsID);
							// The part currently in that slot is sent with WEAPONUID -1, so it is
							// detached in the same request.
							info.setDataToInt("WEAPONUID", -1);
							info.setDataToInt("VALUE", (int)(sendupdateitem._value*100f));
							info.setDataToInt("GRADE", sendupdateitem.grade);
							info.setDataToInt("RANK", sendupdateitem.rank);
							info.setDataToInt("TYPE", sendupdateitem._partsType);
							
							object_pkt.addObjectSet(info);
						}
						break;
					}
				case 1:
					{
						WeaponItem useitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[useuid];
						if(useitem._parts1UID>-1)
						{
							sendupdateitem = (PartsItem)UserDataMgr.instance.userGameInfo.itemInfo[useitem._parts1UID];
							info = new ObjectInfo(4, sendupdateitem.objectID);
							info.setmIdx(sendupdateitem.uID);
							info.setDataToInt("ID", sendupdateitem._partsID);
							info.setDataToInt("WEAPONUID", -1);
							info.setDataToInt("VALUE", (int)(sendupdateitem._value*100f));
							info.setDataToInt("GRADE", sendupdateitem.grade);
							info.setDataToInt("RANK", sendupdateitem.rank);
							info.setDataToInt("TYPE", sendupdateitem._partsType);
							
							object_pkt.addObjectSet(info);
						}
						break;
					}
				case 2:
					{
						WeaponItem useitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[useuid];
						if(useitem._parts2UID>-1)
						{
							sendupdateitem = (PartsItem)UserDataMgr.instance.userGameInfo.itemInfo[useitem._parts2UID];
							info = new ObjectInfo(4, sendupdateitem.objectID);
							info.setmIdx(sendupdateitem.uID);
							info.setDataToInt("ID", sendupdateitem._partsID);
							info.setDataToInt("WEAPONUID", -1);
							info.setDataToInt("VALUE", (int)(sendupdateitem._value*100f));
							info.setDataToInt("GRADE", sendupdateitem.grade);
							info.setDataToInt("RANK", sendupdateitem.rank);
							info.setDataToInt("TYPE", sendupdateitem._partsType);
							
							object_pkt.addObjectSet(info);
						}
						break;
					}
				case 3:
					{
						WeaponItem useitem = (WeaponItem)UserDataMgr.instance.userGameInfo.itemInfo[useuid];
						if(useitem._parts3UID>-1)
						{
							sendupdateitem = (PartsItem)UserDataMgr.instance.userGameInfo.itemInfo[useitem._parts3UID];
							info = new ObjectInfo(4, sendupdateitem.objectID);
							info.setmIdx(sendupdateitem.uID);
							info.setDataToInt("ID", sendupdateitem._partsID);
							info.setDataToInt("WEAPONUID", -1);
							info.setDataToInt("VALUE", (int)(sendupdateitem._value*100f));
							info.setDataToInt("GRADE", sendupdateitem.grade);
							info.setDataToInt("RANK", sendupdateitem.rank);
							info.setDataToInt("TYPE", sendupdateitem._partsType);
							
							object_pkt.addObjectSet(info);
						}
						break;
					}
				}
				
				_norderenMgr.addRequest(object_pkt);
				break;
			}
		case E_NORDEREN_OBJECT_TYPE.E_OBJECT_TALISMAN:
			{
				// Talismans use object code 5, and the owner goes in USEUID.
				TalismanItem sendupdateitem = (TalismanItem)UserDataMgr.instance.userGameInfo.itemInfo[uid];
				ObjectInfo info = new ObjectInfo(5, sendupdateitem.objectID);
				info.setmIdx(uid);
				
				info.setDataToInt("ID", sendupdateitem._talismanID);
				info.setDataToInt("USEUID", useuid);
				info.setDataToInt("GRADE", sendupdateitem.grade);
				info.setDataToInt("RANK", sendupdateitem.rank);
				
				object_pkt.addObjectSet(info);
				
				int playerIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex(useuid);
				if(playerIndex!=-1)
				{
					// A _talismanUID above -1 is the talisman the player wears now. It is sent
					// with USEUID 0 so it is released.
					int talismanUID = UserDataMgr.instance.userGameInfo.GetPlayer(playerIndex)._talismanUID;
					if(talismanUID>-1)
					{
						sendupdateitem = (TalismanItem)UserDataMgr.instance.userGameInfo.itemInfo[talismanUID];
						
						info = new ObjectInfo(5, sendupdateitem.objectID);
						info.setmIdx(sendupdateitem.uID);
						info.setDataToInt("ID", sendupdateitem._talismanID);
						info.setDataToInt("USEUID", 0);
						info.setDataToInt("GRADE", sendupdateitem.grade);
						info.setDataToInt("RANK", sendupdateitem.rank);
						
						object_pkt.addObjectSet(info);
					}
				}
				
				_norderenMgr.addRequest(object_pkt);
				break;
			}
		}
		
		// Runs after every branch, including an etype that matches no case.
		SendUserItemInfo();
	}
	
	/// <summary>
	/// Clears the cached item table through ResetItemInfo.
	/// </summary>
	void OnRecvItemALL()
	{
		UserDataMgr.instance.userGameInfo.ResetItemInfo();
	}
	
	#region ShopInfo
	
	/// <summary>
	/// Shop listing request with category 1 and value 1. Like every sender below, it does nothing
	/// when userAuthID equals string.Empty.
	/// </summary>
	public void SendShopInfo()
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			ShopInfosPacket shop_pkt = new ShopInfosPacket();
			shop_pkt.setmCallbackResult(onNordeRenCallbackResult);
			shop_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			shop_pkt.setCategory(1);
			shop_pkt.setValue(1);
			_norderenMgr.addRequest(shop_pkt);
		}
	}
	
	public void SendPointShopInfo()
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			PointShopInfoPacket shop_pkt = new PointShopInfoPacket();
			shop_pkt.setmCallbackResult(onNordeRenCallbackResult);
			shop_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			// Point shop listing uses category 0.
			shop_pkt.setCategory(0);
			_norderenMgr.addRequest(shop_pkt);
		}
	}
	
	/// <summary>
	/// The tag put on the packet depends on itemID. Ids 13 to 19 each get a box-opening tag. Every
	/// other id uses OnRecvUserDataInfo, the same tag the cash purchases set.
	/// </summary>
	public void SendPointShop(int itemID)
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			PointShopResultPacket shop_pkt = new PointShopResultPacket();
			shop_pkt.setmCallbackResult(onNordeRenCallbackResult);
			shop_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			switch(itemID)
			{
			case 13:
				shop_pkt.setTag("OnRecvOpenBoxWeapon");
				break;
			case 14:
				shop_pkt.setTag("OnRecvOpenBoxWeapon2");
				break;
			case 15:
				shop_pkt.setTag("OnRecvOpenBoxWeapon3");
				break;
			case 16:
				shop_pkt.setTag("OnRecvOpenBoxParts");
				break;
			case 17:
				shop_pkt.setTag("OnRecvOpenBoxParts2");
				break;
			case 18:
				shop_pkt.setTag("OnRecvOpenBoxParts3");
				break;
			case 19:
				shop_pkt.setTag("OnRecvOpenBoxTalisman");
				break;
			default:
				shop_pkt.setTag("OnRecvUserDataInfo");
				break;
			}
			
			shop_pkt.setPointShopId(itemID);
			_norderenMgr.addRequest(shop_pkt);
		}
	}
	
	/// <summary>
	/// Picks one of six weapon ids with equal chance. The starting value is always overwritten.
	/// </summary>
	int randomWeapon()
	{
		int weaponID = 204;
		
		int[] weaponlist = new int[6] {204,208,209,210,212,213};
		
		// Unity's integer Random.Range excludes its maximum, so passing Length reaches every index
		// from 0 to Length-1.
		weaponID = weaponlist[UnityEngine.Random.Range(0,weaponlist.Length)];
		
		return weaponID;
	}
	
	/// <summary>
	/// Same uniform pick over a 24-entry list of part ids.
	/// </summary>
	int randomParts()
	{
		int partsID = 501;
		
		int[] partslist = new int[24] {	501,502,503,504,505,506,507,508,509,510,
											511,512,513,514,515,516,517,518,519,520,
											525,526,527,528};
		
		partsID = partslist[UnityEngine.Random.Range(0,partslist.Length)];
		
		return partsID;
	}
	
	/// <summary>
	/// Same uniform pick over four ids. It is not called anywhere in this code.
	/// </summary>
	int randomBullet()
	{
		int partsID = 1016;
		
		int[] partslist = new int[4] {1016,1017,1018,1019};
		
		partsID = partslist[UnityEngine.Random.Range(0,partslist.Length)];		
		
		return partsID;
	}
	
	/// <summary>
	/// Builds a new weapon object with every stat set to 0, then rolls values for grade+1 of the
	/// five stats. It always returns true.
	/// </summary>
	bool randomWeaponOption(int id, int grade, int rank, out ObjectInfo info)
	{
		info = new ObjectInfo(2, "WEAPON");
		info.setDataToInt("ID", id);
		info.setDataToInt("CHARID", 0);
		info.setDataToInt("A", 0);
		info.setDataToInt("AM", 0);
		info.setDataToInt("C", 0);
		info.setDataToInt("R", 0);
		info.setDataToInt("D", 0);
		
		info.setDataToInt("GRADE", grade);
		info.setDataToInt("RANK", rank);
		
		/*
		 * stat
		 * 0  -> 공격력(A)
		 * 1  -> 사거리(D)
		 * 2  -> 공격속도(R)
		 * 3  -> 치명타율(C)
		 * 4  -> 장탄수(AM)
		 */		
		
		string[] statname = new string[] {"A","D","R","C","AM"};
		// Stat order used for rolling. Index 0 never moves, because the swap targets are drawn
		// from 1 to 4, so attack (A) is always the first stat rolled.
		int[] statarr = new int[5] {0,1,2,3,4};
		
		// Swaps each of positions 1 to 4 with a random position from 1 to 4, which shuffles the
		// order of the other four stats.
		for(int i = 1; i<5; i++)
		{
			int rndIdx = UnityEngine.Random.Range(1,5);
			int temp = statarr[i];
			statarr[i] = statarr[rndIdx];
			statarr[rndIdx] = temp;
		}
		
		// Rolls the first grade+1 stats of the shuffled order. For example, grade 1 rolls attack
		// plus one other stat, and grade 3 rolls four stats. grade must stay at 4 or below,
		// because statarr has only five entries.
		for(int i = 0; i<grade+1; i++)
		{
			
			
			// Uses the first ItemOptionTable row with matching grade, stat type and rank. If no
			// row matches, row 1 is used.
			int key = 1;
			foreach(var one in CSVLoader<ItemOptionTable>.instance.GetData())
			{
				if(one.Value.grade == grade)
				{
					if (one.Value.type == statarr[i])
					{
						if(one.Value.rank == rank)
						{
							key = one.Key;
							break;
						}
					}
				}
			}
			
			int option = 0;
			// optionValue holds a min/max pair per stat type at indexes type*2 and type*2+1.
			// Attack (0) and ammo (4) are rolled as whole numbers and then scaled.
			if(statarr[i] == 0 || statarr[i] == 4)
			{
				int min = (int)CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[statarr[i]*2];
				int max = (int)CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[statarr[i]*2+1];
				// max+1 makes the roll include max. Min 5 and max 8 give 5 to 8, which becomes 500
				// to 800, matching the x100 format SendUserItem uses.
				option = UnityEngine.Random.Range(min,max+1);
				option *= 100;
			}
			else
			{
				// The other stats are scaled before rolling, so they keep two decimals. Min 0.12
				// and max 0.25 give an integer from 12 to 25.
				int min = (int)(CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[statarr[i]*2]*100f);
				int max = (int)(CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[statarr[i]*2+1]*100f);
				option = UnityEngine.Random.Range(min,max+1);
			}
			
			// Drops the zero placeholder written above before writing the rolled value under the
			// same key.
			info.removeData(statname[statarr[i]]);
			info.setDataToInt(statname[statarr[i]], option);
		}
		
		
		return true;
	}
	
	/// <summary>
	/// Builds a new, unattached part (WEAPONUID -1). It rolls a single VALUE for the stat type the
	/// part's PartsTable row names, and always returns true.
	/// </summary>
	bool randomPartsOption(int id, int grade, int rank, out ObjectInfo info)
	{
		info = new ObjectInfo(4, "PARTS");
		info.setDataToInt("ID", id);
		info.setDataToInt("WEAPONUID", -1);
		info.setDataToInt("GRADE", grade);
		info.setDataToInt("RANK", rank);
		
		// id must exist in PartsTable. Its type picks both the option row and the min/max pair.
		int tarType = CSVLoader<PartsTable>.instance.GetData()[id].type;
		
		int key = 1;
		foreach(var one in CSVLoader<ItemOptionTable>.instance.GetData())
		{
			if(one.Value.grade == grade)
			{
				if (one.Value.type == tarType)
				{
					if(one.Value.rank == rank)
					{
						key = one.Key;
						break;
					}
				}
			}
		}
		
		int option = 0;
		// Same scaling rule as the weapon stats. Types 0 and 4 roll whole numbers and are then
		// multiplied by 100, while the others roll hundredths.
		if(tarType == 0 || tarType == 4)
		{
			int min = (int)CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[tarType*2];
			int max = (int)CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[tarType*2+1];
			option = UnityEngine.Random.Range(min,max+1);
			option *= 100;
		}
		else
		{
			int min = (int)(CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[tarType*2]*100f);
			int max = (int)(CSVLoader<ItemOptionTable>.instance.GetData()[key].optionValue[tarType*2+1]*100f);
			option = UnityEngine.Random.Range(min,max+1);
		}
		
		info.setDataToInt("VALUE", option);
		
		return true;
	}
	
	/// <summary>
	/// Collects every TalismanStatTable key with the given rank and picks one uniformly. At least
	/// one row must have that rank, because an empty list would make key[0] fail.
	/// </summary>
	bool randomTaliman(int rank, out ObjectInfo info)
	{
		List<int> key = new List<int>();
		
		foreach(var one in CSVLoader<TalismanStatTable>.instance.GetData())
		{
			if(one.Value.rank == rank)
			{
				key.Add(one.Key);
			}
		}

		int tarKey = UnityEngine.Random.Range(0,key.Count);
		
		info = new ObjectInfo(5, "TALISMAN");
		info.setDataToInt("ID", key[tarKey]);
		info.setDataToInt("USEUID", 0);
		// Talismans rolled here always get grade 1. Only the rank varies.
		info.setDataToInt("GRADE", 1);
		info.setDataToInt("RANK", rank);
		
		return true;
	}
	
	/// <summary>
	/// Opens one weapon box of tier 1, but only while the cached wbox1_Cnt is above zero. The tier
	/// number is passed as the grade, so boxes 2 and 3 roll more stats.
	/// </summary>
	void OnRecvOpenBoxWeapon1()
	{
		if(UserDataMgr.instance.userGameInfo.wbox1_Cnt>0)
		{
			// The rank is rolled first and is shared by the option-row lookup.
			int rank = Zombie.instance.getRandomRank(0, 3);
			randomboxResultItem.Clear();
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			ObjectInfo info;
			randomWeaponOption(randomWeapon(), 1, rank, out info);
						
			
			// addObjectNew is used here, where SendUserItem uses addObjectSet, because the rolled
			// item has no uid yet.
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			// The box is consumed only after the item request is queued, and item info is
			// refreshed last so both changes show up.
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_WEAPONBOX1_CNT, 1);
			SendUserItemInfo();
		}
	}
	
	void OnRecvOpenBoxWeapon2()
	{
		if(UserDataMgr.instance.userGameInfo.wbox2_Cnt>0)
		{
			int rank = Zombie.instance.getRandomRank(0, 3);
			randomboxResultItem.Clear();
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			ObjectInfo info;
			randomWeaponOption(randomWeapon(), 2, rank, out info);
						
			
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_WEAPONBOX2_CNT, 1);
			SendUserItemInfo();
		}
	}
	
	void OnRecvOpenBoxWeapon3()
	{
		if(UserDataMgr.instance.userGameInfo.wbox3_Cnt>0)
		{
			int rank = Zombie.instance.getRandomRank(0, 3);
			randomboxResultItem.Clear();
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			ObjectInfo info;
			randomWeaponOption(randomWeapon(), 3, rank, out info);
						
			
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_WEAPONBOX3_CNT, 1);
			SendUserItemInfo();
		}
	}
	
	/// <summary>
	/// Parts boxes follow the weapon box flow. A random part id is combined with the tier as its
	/// grade and a rolled rank.
	/// </summary>
	void OnRecvOpenBoxParts1()
	{
		if(UserDataMgr.instance.userGameInfo.pbox1_Cnt>0)
		{
			randomboxResultItem.Clear();
			
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			int id = randomParts();
			int rank = Zombie.instance.getRandomRank(0, 3);
			
			ObjectInfo info;
			randomPartsOption(id, 1, rank, out info);
			
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_PARTSBOX1_CNT, 1);
			SendUserItemInfo();
		}
	}
	
	void OnRecvOpenBoxParts2()
	{
		if(UserDataMgr.instance.userGameInfo.pbox2_Cnt>0)
		{
			randomboxResultItem.Clear();
			
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			int id = randomParts();
			int rank = Zombie.instance.getRandomRank(0, 3);
			
			ObjectInfo info;
			randomPartsOption(id, 2, rank, out info);
			
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_PARTSBOX2_CNT, 1);
			SendUserItemInfo();
		}
	}
	
	void OnRecvOpenBoxParts3()
	{
		if(UserDataMgr.instance.userGameInfo.pbox3_Cnt>0)
		{
			randomboxResultItem.Clear();
			
			ObjectDataPacket object_pkt = new ObjectDataPacket();
			object_pkt.setmCallbackResult(onNordeRenCallbackResult);
			object_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			int id = randomParts();
			int rank = Zombie.instance.getRandomRank(0, 3);
			
			ObjectInfo info;
			randomPartsOption(id, 3, rank, out info);
			
			object_pkt.addObjectNew(info);
			
			_norderenMgr.addRequest(object_pkt);
			SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_PARTSBOX3_CNT, 1);
			SendUserItemInfo();
		}
		
	}
	
	#endregion
	
	#region user
	
	/// <summary>
	/// Requests the user profile under the tag OnRecvUserInfo.
	/// </summary>
	public void SendUserInfo()
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			UserInfoPacket user_pkt = new UserInfoPacket();
			user_pkt.setmCallbackResult(onNordeRenCallbackResult);
			user_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			user_pkt.setTag("OnRecvUserInfo");
			_norderenMgr.addRequest(user_pkt);
		}

	}
	
	/// <summary>
	/// Sends a nickname and image URL change. duplicate is passed through to the packet unchanged.
	/// </summary>
	public void SendUserInfoChange(string nickName, string imgURL, int duplicate)
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			UserDataPacket user_pkt = new UserDataPacket();
			user_pkt.setmCallbackResult(onNordeRenCallbackResult);
			user_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			user_pkt.setDuplicate(duplicate);
			user_pkt.setNickName(nickName);
			user_pkt.setImageUrl(imgURL);
			
			_norderenMgr.addRequest(user_pkt);
		}
	}
	
	/// <summary>
	/// Cash purchase by item uid. When sendTo is not empty, it is set as the recipient's auth
	/// sequence.
	/// </summary>
	public void SendBuyCashItem(int uid, string sendTo)
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			ShopResultPacket shop_pkt = new ShopResultPacket();
			shop_pkt.setmCallbackResult(onNordeRenCallbackResult);
			shop_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			if(sendTo!=string.Empty)
			{
				shop_pkt.setToAuthSeq(sendTo);
			}
			
			// Transaction id made of the auth ID, the current UTC file time (100-nanosecond ticks)
			// and the uid. Auth "u7" with uid 42 gives "u7-<ticks>-42", so repeated buys of the
			// same item get different ids.
			string tId = string.Format("{0}-{1}-{2}",UserDataMgr.instance.userInfo.userAuthID, System.DateTime.Now.ToFileTimeUtc(), uid);
			shop_pkt.setResult(tId);
			shop_pkt.setTag("OnRecvUserDataInfo");
			_norderenMgr.addRequest(shop_pkt);
		}
	}
	
	/// <summary>
	/// Same purchase flow keyed by a product code. The code is also set on the packet itself and
	/// used as the last part of the transaction id.
	/// </summary>
	public void SendBuyCashItem(string code, string sendTo)
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			ShopResultPacket shop_pkt = new ShopResultPacket();
			shop_pkt.setmCallbackResult(onNordeRenCallbackResult);
			shop_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			shop_pkt.setCode(code);
			if(sendTo!=string.Empty)
			{
				shop_pkt.setToAuthSeq(sendTo);
			}
			
			string tId = string.Format("{0}-{1}-{2}",UserDataMgr.instance.userInfo.userAuthID, System.DateTime.Now.ToFileTimeUtc(), code);
			shop_pkt.setResult(tId);
			shop_pkt.setTag("OnRecvUserDataInfo");
			_norderenMgr.addRequest(shop_pkt);
		}
	}
	
	
	#endregion
	
	#region File
	
	/// <summary>
	/// File info request with category 0.
	/// </summary>
	public void SendFileInfo()
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			FileInfoPacket file_pkt = new FileInfoPacket();
			file_pkt.setmCallbackResult(onNordeRenCallbackResult);
			file_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			
			file_pkt.setCategory(0);
			
			_norderenMgr.addRequest(file_pkt);
		}
	}
	#endregion
	#region MISSION
	/// <summary>
	/// Mission info is requested as an object info packet with category 1.
	/// </summary>
	public void SendMissionInfo()
	{
		if(UserDataMgr.instance.userInfo.userAuthID!=string.Empty)
		{
			ObjectInfoPacket obj_pkt = new ObjectInfoPacket();
			obj_pkt.setmCallbackResult(onNordeRenCallbackResult);
			obj_pkt.setAuthId(UserDataMgr.instance.userInfo.userAuthID);
			obj_pkt.setCategory(1);
			_norderenMgr.addRequest(obj_pkt);
		}
	}
	
	
	
	#endregion
}
