/*
 * Holds one shop entry's identifiers, price, display name, image URL and code as plain get/set
 * properties with no checks. Numbers start at zero and strings start empty, so an unfilled item
 * reads as zero-priced and nameless.
 */
using UnityEngine;

public class ShopItem
{
	private int _uid;

	private int _type;

	private int _gameItemID;

	private long _price;

	private string _name = string.Empty;

	private string _imageURL = string.Empty;

	private string _code = string.Empty;

	public int uid
	{
		get
		{
			return _uid;
		}
		set
		{
			_uid = value;
		}
	}

	public int type
	{
		get
		{
			return _type;
		}
		set
		{
			_type = value;
		}
	}

	public int gameItemID
	{
		get
		{
			return _gameItemID;
		}
		set
		{
			_gameItemID = value;
		}
	}

	/// <summary>
	/// Price is a long rather than an int, so values above int range fit.
	/// </summary>
	public long price
	{
		get
		{
			return _price;
		}
		set
		{
			_price = value;
		}
	}

	public string name
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
		}
	}

	public string imageURL
	{
		get
		{
			return _imageURL;
		}
		set
		{
			_imageURL = value;
		}
	}

	public string code
	{
		get
		{
			return _code;
		}
		set
		{
			_code = value;
		}
	}
}
