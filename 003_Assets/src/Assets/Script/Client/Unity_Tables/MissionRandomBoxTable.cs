/*
 * Loads random box rows keyed by column 0. Each row holds up to ten entries of item type, item
 * number and drop rate, read as consecutive triples from column 1 onward. LoadFile clears _data,
 * lets the base loader fill _text, and parses every line after the first into an sData with its
 * ItemList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionRandomBoxTable : CSVLoader<MissionRandomBoxTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MissionRandomBoxTable(){}
	
	//구조체
    public struct sData
    {
        public List<sItem> ItemList;
    }
	//구조체
    public struct sItem
    {
        public int ItemType;
        public int ItemNO;
        public int DropRate;
    }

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
				if(int.TryParse(temp_data[0], out key))
				{
					int intValue;
					sData temp = new sData();
                    temp.ItemList = new List<sItem>();
                    // iIndex is incremented before each read, so entry j uses columns 3j+1 to
                    // 3j+3: entry 0 reads columns 1 to 3, and entry 9 reads 28 to 30.
                    int iIndex= 0;

                    for (int j = 0; j < 10; j++)
                    {
                        sItem temp2 = new sItem();
                        iIndex++;
                        int.TryParse(temp_data[iIndex], out intValue);
                        // A type of -1 ends the list early, so 5,2,100,300,-1 gives one item. An
                        // empty or non-numeric type reads as 0 and does not stop the loop, so a
                        // row needs either a -1 or all 31 columns.
                        if (-1 == intValue)
                            break;
                        
                        temp2.ItemType = intValue;

                        iIndex++;
                        int.TryParse(temp_data[iIndex], out intValue);
                        temp2.ItemNO = intValue;

                        iIndex++;
                        int.TryParse(temp_data[iIndex], out intValue);
                        temp2.DropRate = intValue;

                        temp.ItemList.Add(temp2);
                    }

					
					// A repeated key makes Add throw, so each key may appear on only one line.
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
