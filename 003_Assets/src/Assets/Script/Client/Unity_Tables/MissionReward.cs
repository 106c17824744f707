/*
 * Loads mission rewards keyed by column 0 from columns 1 to 10. Each reward holds experience,
 * money and canned food amounts, a first item given by type and id, and five further item values.
 * LoadFile resets _data, relies on the base loader to fill _text, then adds one sData per line
 * after the first. Init overrides the base hook so that the object holding this table is kept when
 * Unity loads another scene.
 */
using UnityEngine;
using System.Collections.Generic;

//미션보상
public class MissionReward : CSVLoader<MissionReward> 
{
   //구조체
    public struct sData
    {
        public int exp;
        public int money;
        public int cannedfood;
        public E_TYPE_ITEM firstItemType;
        public int firstItemID;
        public int[] items;
    }

   public struct sItem
    {
        public int id;
        public E_TYPE_ITEM type;
        public int rate;
        public int grade;
        public int rank;
        public int _value;
    }

    /// <summary>
    /// The numbering matches the integer stored in column 4, which is cast straight to this type.
    /// </summary>
    public enum E_TYPE_ITEM
    {
        E_TYPE_NONE = 0,
        E_TYPE_CHAR = 1,
        E_TYPE_WEAPON = 2,
        E_TYPE_PARTS = 3,
        E_TYPE_TALISMAN = 4,
        E_TYPE_BULLET = 5,
        E_TYPE_BOX = 6,
        E_TYPE_MONEY = 7,
        E_TYPE_CANNEDFOOD = 8,
        E_TYPE_EXP = 9,
        E_TYPE_SCORE = 10,
        E_TYPE_BONUS_EXP = 11,
    }

   	//멤버변수
    protected Dictionary<int, sData> _data;
	//프로퍼티
	public Dictionary<int, sData> GetData()
	{
		return _data;
	}

	public override bool LoadFile(string filePath)
	{
		if (_data != null)
		{
			_data.Clear();
		}
		else
		{
			_data = new Dictionary<int, sData>();
		}
		
		if (!base.LoadFile(filePath))
		{
			return false;
		}
		else
		{
			for (int i = 1; i < _text.Length; i++)
			{
				string[] temp_data = _text[i].Split(',');
				if (temp_data.Length < 2)
				{
					temp_data = _text[i].Split('\t');
					if (temp_data.Length < 2)
					{ continue; }
				}
				
				int key;
				if (int.TryParse(temp_data[0], out key))
				{
					int intValue;
					sData temp = new sData();
                    // Fixed at five slots, filled from columns 6 to 10.
                    temp.items = new int[5];
					
					int.TryParse(temp_data[1], out intValue);
					temp.exp = intValue;
					
					int.TryParse(temp_data[2], out intValue);
					temp.money = intValue;
					
					int.TryParse(temp_data[3], out intValue);
					temp.cannedfood = intValue;

					int.TryParse(temp_data[4], out intValue);
					// The cast accepts any integer, so 2 becomes E_TYPE_WEAPON, and a number
					// outside 0 to 11 is stored as an unnamed value rather than rejected.
					temp.firstItemType = (E_TYPE_ITEM)intValue;
                    
					int.TryParse(temp_data[5], out intValue);
					temp.firstItemID = intValue;
                    
					int.TryParse(temp_data[6], out intValue);
					temp.items[0] = intValue;

					int.TryParse(temp_data[7], out intValue);
					temp.items[1] = intValue;

					int.TryParse(temp_data[8], out intValue);
					temp.items[2] = intValue;

					int.TryParse(temp_data[9], out intValue);
					temp.items[3] = intValue;

					int.TryParse(temp_data[10], out intValue);
					temp.items[4] = intValue;
					
					// Add throws on a repeated key, so keys must be unique across lines.
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}

    public override void Init()
    {
        // DontDestroyOnLoad keeps this component's GameObject alive across scene loads, so the
        // loaded table stays available.
        GameObject.DontDestroyOnLoad(gameObject);
    }
}
