/*
 * Three request builders on the protocol singleton turn one cached player record from UserDataMgr
 * into an ObjectDataPacket and queue it on _norderenMgr. Each one does nothing when the user's
 * auth ID is empty or the character ID is not found. All three send the same twelve keys plus the
 * player's _uid, use the tag "OnRecvCharacterALL" and route the reply to onNordeRenCallbackResult.
 * They differ only in the passive and skill-level values they send and in whether they change the
 * local record first.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using Jalvalio.Base;
using Jalvalio.Run;
using Jalvalio.Packet;
using Jalvalio.Data;

public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol> {

	/// <summary>
	/// Sets a character's passive and sends the whole character record with the new passive in it.
	/// </summary>
	public void SendUserCharPassive(int charID, int passiveID)
	{
		if(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID != string.Empty)
		{
			// GetPlayerIndex returns -1 for a character the user does not own, and the method then
			// returns without queuing any packet.
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID)==-1)
				return;

			// 동기화 
			int index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID);
			// The cached player is changed before the packet is built, so the local record already
			// holds the new passive when the request is queued.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._passiveID = passiveID;
			
			ObjectDataPacket _ObjectDataPacket = new ObjectDataPacket();
			_ObjectDataPacket.setmCallbackResult(new BasePacket.onCallbackResult(onNordeRenCallbackResult));
			_ObjectDataPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
			
			// The object is built with the player's _itemID, and its index is set separately from
			// _uid further down.
			ObjectInfo _ObjectInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._itemID);
			
			// The full record is sent, not just the changed field, so every key below is read from
			// the current cache.
			_ObjectInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._charID);
			_ObjectInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._exp);
			_ObjectInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._statPoint);
			_ObjectInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._skillLevel);
			_ObjectInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._state);
			_ObjectInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._hpPoint);
			_ObjectInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._attackPoint);
			_ObjectInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._defensePoint);
			_ObjectInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._criticalPoint);
			_ObjectInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._speedPoint);
			_ObjectInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._bulletUID);
			// This is the argument itself, which matches the value just stored into _passiveID.
			_ObjectInfo.setDataToInt("PASSIVE", passiveID);
			_ObjectInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._uid);

			_ObjectDataPacket.addObjectSet(_ObjectInfo);
			
			// All three methods use this tag, so their requests are told apart only by the field
			// values they carry.
			_ObjectDataPacket.setTag("OnRecvCharacterALL");
			// The packet is only queued here, and the reply goes to onNordeRenCallbackResult,
			// which was set on it above.
			_norderenMgr.addRequest(_ObjectDataPacket);
		}
	}

	/// <summary>
	/// Sends the cached record exactly as it stands, so the caller must write any changed stat
	/// fields into the player before calling.
	/// </summary>
	public void SendUserCharChangeStat(int charID)
	{
		if(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID != string.Empty)
		{
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID)==-1)
				return;
			
			// 동기화 
			int index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID);
			
			// The packet setup is the same as in SendUserCharPassive: the same callback, the same
			// auth ID, and a single object.
			ObjectDataPacket _ObjectDataPacket = new ObjectDataPacket();
			_ObjectDataPacket.setmCallbackResult(new BasePacket.onCallbackResult(onNordeRenCallbackResult));
			_ObjectDataPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
			
			ObjectInfo _ObjectInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._itemID);
			
			_ObjectInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._charID);
			_ObjectInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._exp);
			_ObjectInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._statPoint);
			_ObjectInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._skillLevel);
			_ObjectInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._state);
			_ObjectInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._hpPoint);
			_ObjectInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._attackPoint);
			_ObjectInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._defensePoint);
			_ObjectInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._criticalPoint);
			_ObjectInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._speedPoint);
			_ObjectInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._bulletUID);
			// PASSIVE comes from the cache here, unlike SendUserCharPassive, which takes it as an
			// argument.
			_ObjectInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._passiveID);
			_ObjectInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._uid);
			
			_ObjectDataPacket.addObjectSet(_ObjectInfo);
			
			_ObjectDataPacket.setTag("OnRecvCharacterALL");
			_norderenMgr.addRequest(_ObjectDataPacket);
		}
	}

	/// <summary>
	/// Asks the server for the next skill level without changing the cached player.
	/// </summary>
	public void SendUserCharSkillUP(int charID)
	{
		if(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID != string.Empty)
		{
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID)==-1)
				return;

			// 동기화 
			int index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charID);
			// The level is read once into a local variable, and the cached _skillLevel is never
			// written by this method.
			int skillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._skillLevel;
			// There is no upper bound, so a cached level of 3 is sent as 4 while the cache still
			// holds 3 until something else updates it.
			skillLevel++;
			
			ObjectDataPacket _ObjectDataPacket = new ObjectDataPacket();
			_ObjectDataPacket.setmCallbackResult(new BasePacket.onCallbackResult(onNordeRenCallbackResult));
			_ObjectDataPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
			
			ObjectInfo _ObjectInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._itemID);
			
			_ObjectInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._charID);
			_ObjectInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._exp);
			_ObjectInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._statPoint);
			// Only S_LEVEL differs from the cached values, taking the raised level computed above.
			_ObjectInfo.setDataToInt("S_LEVEL", skillLevel);
			_ObjectInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._state);
			_ObjectInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._hpPoint);
			_ObjectInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._attackPoint);
			_ObjectInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._defensePoint);
			_ObjectInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._criticalPoint);
			_ObjectInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._speedPoint);
			_ObjectInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._bulletUID);
			// Every other key is copied from the cache as in SendUserCharChangeStat.
			_ObjectInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._passiveID);
			_ObjectInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(index)._uid);
			
			_ObjectDataPacket.addObjectSet(_ObjectInfo);
			
			_ObjectDataPacket.setTag("OnRecvCharacterALL");
			// Two calls made before the cache is updated would both send the same raised level,
			// because each reads the same stored value.
			_norderenMgr.addRequest(_ObjectDataPacket);
		}
	}
}
