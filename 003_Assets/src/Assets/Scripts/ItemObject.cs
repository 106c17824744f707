/*
 * Holds an owned item's data as a ScriptableObject: unique id, grade, rank, object id and
 * category. The category has only a getter over a protected field, so subclasses set it. This
 * E_ITEM_TYPE is separate from the one in ItemController.
 */
using UnityEngine;

public class ItemObject : ScriptableObject
{	
	public enum E_ITEM_TYPE
	{
		E_ITEM_NONE = 0,
		E_ITEM_WEAPON,
		E_ITEM_PATRS,
		E_ITEM_TALISMAN,
	}
	
	protected int _uid;
	
	public int grade {
		get {
			return _grade;
		}
		set {
			_grade = value;
		}
	}
	
	public int rank {
		get {
			return _rank;
		}
		set {
			_rank = value;
		}
	}
	
	protected E_ITEM_TYPE _eType;
	
	protected int _grade;
	protected int _rank;
	
	protected string _objectID = string.Empty;
	
	public string objectID {
		get {
			return _objectID;
		}
		set {
			_objectID = value;
		}
	}
	
	public E_ITEM_TYPE GetItemType()
	{
		return _eType;
	}
	
	public int uID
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
	
	public int _useUID;
}
