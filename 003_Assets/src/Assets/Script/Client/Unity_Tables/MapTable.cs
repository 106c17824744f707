using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

//맵환경데이터표
public class MapTable : CSVLoader<MapTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MapTable(){}
	

    //맵환경데이터 구조체
    public struct sData
    {
        public int nameID; //이름 정보

        public string prefabPath;   //프리팹경로명
        public string npcPrefab; //npc 프리팹
        public string indicatePrefab; //지도 프리팹
        public string musicPath;    //배경음악 경로명

        public float camera_x;  //카메라 x위치
        public float camera_y;  //카메라 y위치
        public float camera_z;  //카메라 z위치
        public float camera_dist; //카메라 거리
        public int mapType; //맵타입
    }

	//데이터 출력
	public Dictionary<int, sData> GetData()
	{
		// The live dictionary is returned, so callers see later Clear and reload effects.
		return _data;
	}

	/// <summary>
	/// A row needs at least 11 columns. A duplicate column-0 key makes Add throw partway through
	/// the load.
	/// </summary>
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
				// A row whose first cell is not an integer is skipped entirely.
				if(int.TryParse(temp_data[0], out key))
				{
					float floatValue;
					int intValue;
					sData temp = new sData();

                    int.TryParse(temp_data[1], out intValue);
                    temp.nameID = intValue;

					// Columns 2 to 5 are copied as raw strings; an empty cell stays an empty
					// string.
					temp.prefabPath = temp_data[2];
                    temp.npcPrefab = temp_data[3];
                    temp.indicatePrefab = temp_data[4];
                    temp.musicPath = temp_data[5];
					
					float.TryParse(temp_data[6], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.camera_x = floatValue;
					
					float.TryParse(temp_data[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.camera_y = floatValue;
					
					float.TryParse(temp_data[8], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.camera_z = floatValue;
					
                    float.TryParse(temp_data[9], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.camera_dist = floatValue;

                    // The last column read is 10; any further columns are ignored. A value that
                    // fails to parse gives mapType 0.
                    int.TryParse(temp_data[10], out intValue);
                    temp.mapType = intValue;

					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
