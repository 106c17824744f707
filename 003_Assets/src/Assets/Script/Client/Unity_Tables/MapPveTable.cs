/*
 * Loads PVE map entries from delimited text and keeps only rows whose first column is 1, storing
 * them in a dictionary under sequential keys. LoadFile resets the dictionary, calls the base
 * loader to fill _text, and then parses columns 1 to 12 into IDs, prefab names, a start position,
 * a camera vector and a camera distance. GetData returns the same dictionary object, so a caller
 * holding it sees every reload.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class MapPveTable : CSVLoader<MapPveTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MapPveTable(){}
	
    public struct sData
    {
        public int nID;
        public int mapGroupID; //맵 그룹 ID
        public int mapID; //개별 맵 ID
        public string prefabPath; //맵 배경 프리팹
        public string npcPrefab; //npc 프리팹
        public Vector3 vStartPos; //시작위치
        public Vector3 vCamera; //카메라 방향
        public float camera_dist;//카메라 거리
    }

	/// <summary>
	/// Returns the live dictionary, not a copy; it is null until LoadFile first runs.
	/// </summary>
	public Dictionary<int, sData> GetData()
	{
		return _data;
	}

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
			// The key counts accepted rows and is not the row's nID. With first-column flags 1, 0,
			// 1, the two kept rows get keys 0 and 1. Because the key restarts at 0 on each load
			// and only increases, Add never meets a duplicate.
			int key = 0;
			for(int i = 1;i < _text.Length;i++)
			{
				string[] temp_data = _text[i].Split(',');
				if (temp_data.Length < 2)
				{
					temp_data = _text[i].Split('\t');
					if (temp_data.Length < 2)
					{ continue; }
				}
                 int intValue;
				 if(int.TryParse(temp_data[0], out intValue))
				 {
                    // A row with any other flag, or with a first column that is not an integer, is
                    // dropped without advancing the key.
                    if(intValue == 1)
                    {
                        float floatValue;
                        sData temp = new sData();

                        int.TryParse(temp_data[1], out intValue);
                        temp.nID = intValue;

                        int.TryParse(temp_data[2], out intValue);
                        temp.mapGroupID = intValue;

                        int.TryParse(temp_data[3], out intValue);
                        temp.mapID = intValue;

                        // Prefab names are kept as the raw cell text, since Split does not trim
                        // spaces.
                        temp.prefabPath = temp_data[4];
                        temp.npcPrefab = temp_data[5];

                        // Floats are parsed with the invariant culture, so '.' works as the
                        // decimal point on any device locale; a cell that fails to parse gives 0.
                        float.TryParse(temp_data[6], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vStartPos.x = floatValue;

                        float.TryParse(temp_data[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vStartPos.y = floatValue;

                        float.TryParse(temp_data[8], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vStartPos.z = floatValue;

                        float.TryParse(temp_data[9], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vCamera.x = floatValue;

                        float.TryParse(temp_data[10], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vCamera.y = floatValue;

                        float.TryParse(temp_data[11], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.vCamera.z = floatValue;

                        float.TryParse(temp_data[12], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                        temp.camera_dist = floatValue;

                        _data.Add(key, temp);
                        key++;
                     }
				}
                
			}
			
			return true;
		}
	}
}
