/*
 * Compile-time constants only, with no behaviour: the client version, inventory slot counts, and
 * client-to-server request codes.
 */
using UnityEngine;


/// <summary>
/// Client Version
/// </summary>
public class GAME_VERSION
{
	/// <summary>
	/// Unlike the const values below, this is a mutable static field, so any code can change it at
	/// run time.
	/// </summary>
	public static float CLIENT_VER = 0.32f;
}

public class CommonValue
{
	public const int DEFAULT_INV_COUNT = 8;
	public const int ADD_INV_COUNT = 3;

	/// <summary>
	/// The request codes run consecutively from 10001 to 10030, and each value is distinct.
	/// </summary>
	public const int CS_LOGIN = 10001;
	public const int CS_USERINFO_GET = 10002;
	public const int CS_USERINFO_SET = 10003;
	public const int CS_USERDATA_GET = 10004;
	public const int CS_USERDATA_SET = 10005;
	public const int CS_CHARACTER_GET_ALL = 10006;
	public const int CS_CHARACTER_GET = 10007;
	public const int CS_CHARACTER_SET = 10008;
	public const int CS_CHARACTER_ADD = 10009;
	public const int CS_CHARACTER_DEL = 10010;
	public const int CS_ITEM_GET_ALL = 10011;
	public const int CS_ITEM_GET = 10012;
	public const int CS_ITEM_SET = 10013;
	public const int CS_ITEM_ADD = 10014;
	public const int CS_ITEM_DEL = 10015;
	public const int CS_SLOT_GET = 10016;
	public const int CS_SLOT_SET = 10017;
	public const int CS_USERENERGY_GET = 10018;
	public const int CS_USERENERGY_USE = 10019;
	public const int CS_RELOGIN = 10020;
	public const int CS_PLAYDATA_GET = 10021;
	public const int CS_PLAYDATA_SET = 10022;
	public const int CS_GAMEITEM_BUY = 10023;
	public const int CS_GAMEITEM_USE = 10024;
	public const int CS_ACHIEVEMENT_INFO = 10025;
	public const int CS_GAMERESULT = 10026;
	public const int CS_GAMESTART = 10027;
	public const int CS_PASSIVE_BUY = 10028;
	public const int CS_ACTIVE_BUY = 10029;
    public const int CS_USERENERGY_BUY = 10030;
}
