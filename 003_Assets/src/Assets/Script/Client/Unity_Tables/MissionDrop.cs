/*
 * Reads a drop table keyed by the integer in column 0 into _data, one sData per line. Each sData
 * holds a drop rate, an item id, five item types, and rank and grade ranges, taken from columns 1
 * to 11. LoadFile empties or creates _data, has the base CSVLoader fill _text, then parses every
 * line after the first, and GetData hands out that same dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

//미션드랍테이블
public partial class MissionDrop : CSVLoader<MissionDrop>
{
    /// <summary>
    /// Divisor for column 1, so a stored 1000 becomes a dropRate of 1.0.
    /// </summary>
    public const int MAX_RATE = 1000;

    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MissionDrop(){}
	
	//구조체
    public struct sData
    {
        public float dropRate;
        public int dropItemID;
        /// <summary>
        /// Always five entries long, filled from columns 3 to 7; an empty or non-numeric cell
        /// leaves 0.
        /// </summary>
        public int[] dropItemType;
        public int dropItemRankMin;
        public int dropItemRankMax;
        public int dropItemGradeMin;
        public int dropItemGradeMax;
    }
	//구조체

	//데이터 출력
	public Dictionary<int, sData> GetData()
	{
		return _data;
	}
	//로컬 정보 읽기
	public override bool LoadFile(string filePath)
	{
		//데이터가 있으면 정리
		if(_data != null)
		{
			_data.Clear();
		}
		else
		{
			_data = new Dictionary<int, sData>();
		}
		
		//부모클래스 로딩처리
		if(!base.LoadFile(filePath))
		{
			// _data is already empty here, so a failed load leaves no old rows behind.
			return false;
		}
		else
		{
			for(int i = 1;i < _text.Length;i++)
			{
				string[] temp_data = _text[i].Split(',');
				if (temp_data.Length < 2)
				{
					temp_data = _text[i].Split('\t');
					if (temp_data.Length < 2)
					{ continue; }
				}
				
				int key;
				// Once the key parses, the line must carry at least 12 fields, since columns up to
				// 11 are read without a length check.
				if(int.TryParse(temp_data[0], out key))
				{
					int intValue;
					sData temp = new sData();
                    temp.dropItemType = new int[5];

					int.TryParse(temp_data[1], out intValue);
                    temp.dropRate = intValue;
                    // dropRate is a float, so this divides in floating point: a cell of 250
                    // becomes 250 / 1000 = 0.25, while an unparsable cell becomes 0.
                    temp.dropRate /= MAX_RATE;

                    int.TryParse(temp_data[2], out intValue);
                    temp.dropItemID = intValue;
                    
                    int.TryParse(temp_data[3], out intValue);
                    temp.dropItemType[0] = intValue;
                    
                    int.TryParse(temp_data[4], out intValue);
                    temp.dropItemType[1] = intValue;
                    
                    int.TryParse(temp_data[5], out intValue);
                    temp.dropItemType[2] = intValue;
                    
                    int.TryParse(temp_data[6], out intValue);
                    temp.dropItemType[3] = intValue;
                    
                    int.TryParse(temp_data[7], out intValue);
                    temp.dropItemType[4] = intValue;
                    
                    int.TryParse(temp_data[8], out intValue);
                    temp.dropItemRankMin = intValue;
                    
                    int.TryParse(temp_data[9], out intValue);
                    temp.dropItemRankMax = intValue;
                    
                    int.TryParse(temp_data[10], out intValue);
                    temp.dropItemGradeMin = intValue;
                    
                    int.TryParse(temp_data[11], out intValue);
                    temp.dropItemGradeMax = intValue;

					
					// Add throws on a key that is already loaded, so each key may appear on only
					// one line.
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
