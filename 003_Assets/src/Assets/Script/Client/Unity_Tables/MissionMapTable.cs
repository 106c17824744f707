/*
 * Loads mission map rows into a dictionary keyed by column 0. Each row carries a scene name, two
 * prefab paths, camera position and distance, a start position, a theme and a list of mission type
 * IDs. LoadFile resets _data, lets the base loader read the file into _text, and parses every line
 * after the first; GetData returns the resulting dictionary itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

//맵환경데이터표
public class MissionMapTable : CSVLoader<MissionMapTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MissionMapTable(){}
	
	//구조체
    public struct sData
    {
        public int ID;
        public string MapSceneName;
        public string ObstaclePrefabPath;
        public string IndicatePrefabPath;
        public float Cam_X;
        public float Cam_Y;
        public float Cam_Z;
        public float Cam_Dist;
        public float stPosX;
        public float stPosY;
        public float stPosZ;
        public int MapTheme;
        public List<int> MissionTypeIDs;
    }
	//구조체

	//데이터 출력
	public Dictionary<int, sData> GetData()
	{
		// This is the same instance that LoadFile clears, so held references follow reloads.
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
				// Lines whose column 0 is not an integer are skipped, and duplicate keys make Add
				// throw.
				if(int.TryParse(temp_data[0], out key))
				{
					float floatValue;
					int intValue;
					sData temp = new sData();
                    // A fresh list per row keeps entries from sharing one list.
                    temp.MissionTypeIDs = new List<int>();

                    // Columns 1 to 3 are stored as text; column 1 is the scene name and columns 2
                    // and 3 are prefab paths.
                    temp.MapSceneName = temp_data[1];
                    temp.ObstaclePrefabPath = temp_data[2];
					temp.IndicatePrefabPath = temp_data[3];

					// Columns 4 to 7 are camera X, Y, Z and distance, and columns 8 to 10 are the
					// start position, all parsed with the invariant culture; a cell that fails to
					// parse gives 0.
					float.TryParse(temp_data[4], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.Cam_X = floatValue;
					
					float.TryParse(temp_data[5], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.Cam_Y = floatValue;
					
					float.TryParse(temp_data[6], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.Cam_Z = floatValue;
					
                    float.TryParse(temp_data[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.Cam_Dist = floatValue;
					
					float.TryParse(temp_data[8], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.stPosX = floatValue;
					
					float.TryParse(temp_data[9], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.stPosY = floatValue;
					
					float.TryParse(temp_data[10], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
					temp.stPosZ = floatValue;
					
                    // Column 11 is the theme, and an unparsable value becomes 0.
                    int.TryParse(temp_data[11], out intValue);
					temp.MapTheme = intValue;

                    if (null != temp_data[12])
                    {
                        // Column 12 lists mission type IDs separated by '|'. For example, "1|3"
                        // yields [1, 3], and an empty cell yields [0].
                        string[] temp_data2 = temp_data[12].Split('|');
                        for (int j = 0; j < temp_data2.Length; j++)
                        {
                            int.TryParse(temp_data2[j], out intValue);
                            temp.MissionTypeIDs.Add(intValue);
                        }
                    }
					
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
