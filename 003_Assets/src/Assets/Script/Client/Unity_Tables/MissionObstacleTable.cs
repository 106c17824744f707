/*
 * Loads obstacle rows keyed by column 0. Each row stores the path text from column 1 and a list of
 * mission type ids parsed from the pipe-separated column 2. LoadFile resets _data before the base
 * loader reads _text, then fills it line by line, and GetData returns that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionObstacleTable : CSVLoader<MissionObstacleTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MissionObstacleTable(){}
	
	//구조체
    public struct sData
    {
        public int ID;
        public string ObstaclePath;
        public List<int> MissionTypeIDs;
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
                    temp.MissionTypeIDs = new List<int>();

                    temp.ObstaclePath = temp_data[1];

                    if (null != temp_data[2])
                    {
                        // A cell such as 3|7|12 becomes the list 3, 7, 12. A piece that is not a
                        // number still adds 0, so an empty cell yields a single 0.
                        string[] temp_data2 = temp_data[2].Split('|');
                        for (int j = 0; j < temp_data2.Length; j++)
                        {
                            int.TryParse(temp_data2[j], out intValue);
                            temp.MissionTypeIDs.Add(intValue);
                        }
                    }

					// A repeated key makes Add throw, so keys must be unique.
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
