/*
 * Part item: ID, type and value start at zero, _useUID at -1, and _eType at E_ITEM_PATRS.
 */
using UnityEngine;

public class PartsItem : ItemObject {

	public int		_partsID;
	public int		_partsType;
	
	public float	_value;
	
	public PartsItem () {
		_partsID 	= 0;
		_partsType	= 0;
		_useUID		= -1;
		_value		= 0;
		_eType		= E_ITEM_TYPE.E_ITEM_PATRS;
	}
}
