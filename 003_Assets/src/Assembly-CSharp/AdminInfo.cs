/*
 * Holds a user's ID, auth ID, nickname and picture through plain pass-through properties, with no
 * validation. Strings start empty, except the picture, which defaults to "none" until set.
 */
using Jalvalio.Packet;
using UnityEngine;

public class AdminInfo
{
	private string _userID = string.Empty;

	private string _userAuthID = string.Empty;

	private string _userNickname = string.Empty;

	private string _userPicture = "none";

	public string userID
	{
		get
		{
			return _userID;
		}
		set
		{
			_userID = value;
		}
	}

	public string userAuthID
	{
		get
		{
			return _userAuthID;
		}
		set
		{
			_userAuthID = value;
		}
	}

	public string userNickname
	{
		get
		{
			return _userNickname;
		}
		set
		{
			_userNickname = value;
		}
	}

	public string userPicture
	{
		get
		{
			return _userPicture;
		}
		set
		{
			_userPicture = value;
		}
	}
}
