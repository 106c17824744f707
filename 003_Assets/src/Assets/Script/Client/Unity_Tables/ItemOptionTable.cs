/*
 * Loads an item option table from comma- or tab-separated text into a dictionary keyed by the
 * integer in each row's first column. LoadFile first empties or creates _data, then lets the base
 * loader fill _text, then turns each later line into an sData holding grade, type, rank and ten
 * option values. GetData hands out that same dictionary object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class ItemOptionTable : CSVLoader<ItemOptionTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public ItemOptionTable(){}

    public enum E_ITEM_OPTION
    {
        E_ATK_MIN = 0,
        E_ATK_MAX = 1,
        E_RNG_MIN = 2,
        E_RNG_MAX = 3,
        E_ROF_MIN = 4,
        E_ROF_MAX = 5,
        E_CRI_MIN = 6,
        E_CRI_MAX = 7,
        E_AMM_MIN = 8,
        E_AMM_MAX = 9,
        /// <summary>
        /// Follows E_AMM_MAX = 9, so it equals 10. It sizes optionValue and bounds the parse loop,
        /// so adding an option before it shifts every later column.
        /// </summary>
        E_OPTION_MAX,
    }

    public enum E_ITEM_RANK
    {
        E_RANK_NORAML = 0,//옵션 범위가 0 ~ 1 이다.
        E_RANK_RARE,//옵션 범위가 1 ~ 1.3 이다.
        E_RANK_UNIQUE,//옵션 범위가 1.3 ~ 1.8 이다.
        E_RANK_LEGEND,//옵션 범위가 1.8 ~ 2 이다.
    }

    public struct sData
    {
        public int type;
        public int grade;
        public int rank;
        public float[] optionValue;
    }

    public Dictionary<int, sData> GetData()
    {
        return _data;
    }

    /// <summary>
    /// Numeric cells that fail to parse become 0, because TryParse writes 0 on failure. A repeated
    /// key makes Dictionary.Add throw, which leaves the rows read so far in _data.
    /// </summary>
    public override bool LoadFile(string filePath)
    {
        //데이터가 있으면 정리
        if (_data != null)
        {
            _data.Clear();
        }
        else
        {
            _data = new Dictionary<int, sData>();
        }

        //부모클래스 로딩처리
        if (!base.LoadFile(filePath))
        {
            return false;
        }
        else
        {
            for (int i = 1; i < _text.Length; i++)
            {
                string[] temp_data = _text[i].Split(',');
                // A line with no comma splits into one field, so tab separation is tried next; a
                // line that still has fewer than two fields is skipped.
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
                    float value;
                    sData temp = new sData();
                    temp.optionValue = new float[(int)E_ITEM_OPTION.E_OPTION_MAX];

                    // Column 1 is grade and column 2 is type, the reverse of their order in sData.
                    int.TryParse(temp_data[1], out intValue);
                    temp.grade = intValue;

                    int.TryParse(temp_data[2], out intValue);
                    temp.type = intValue;

                    int.TryParse(temp_data[3], out intValue);
                    temp.rank = intValue;

                    // Option j is read from column j + 4, so a row needs 14 columns. For example,
                    // columns 4 and 5 fill E_ATK_MIN and E_ATK_MAX.
                    for (int j = 0; j < (int)E_ITEM_OPTION.E_OPTION_MAX; j++)
                    {
                        float.TryParse(temp_data[j+4], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        temp.optionValue[j] = value;
                    }

                    _data.Add(key, temp);
                }
            }
            return true;
        }
    }
}
