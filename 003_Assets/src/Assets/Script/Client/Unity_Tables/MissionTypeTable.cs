/*
 * Loads mission type rows keyed by column 0 into _data. Each line supplies a path and a text id,
 * an optional pipe-separated list of obstacle ids, and ten NPC slots in columns 4 to 13. It also
 * supplies a prefab path in column 14 and six integer settings in columns 15 to 20. LoadFile
 * resets _data, has the base loader fill _text, and parses each line after the first, and GetData
 * returns the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionTypeTable : CSVLoader<MissionTypeTable>
{
    //멤버변수
    protected Dictionary<int, sData> _data;
	//멤버변수
	
	//메소드
	public MissionTypeTable(){}
	
	//구조체
    public struct sData
    {
        public int ID;
        public string TypePath;
        public int TypeText;
        /// <summary>
        /// Null when column 3 holds the literal text null; otherwise the parsed id list.
        /// </summary>
        public List<int> ObstacleActiveIDs;
        public int[] npcID; //등장시킬 몹아이디
        public int[] npcCount; //소환개체수
        public int[] npcLevel; //몬스터레벨
        public string npcPrefabPath;
        public int npcSpawnType;
        public int npcAIType;
        public int npcFarawayType;
        public int TypeDescText;
        public int Reward;
        public int ScriptType;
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
                    temp.ObstacleActiveIDs = new List<int>();
                    // The three NPC arrays share slot index j and are always ten long; unused
                    // slots stay 0.
                    temp.npcID = new int[10];
                    temp.npcCount = new int[10];
                    temp.npcLevel = new int[10];

                    temp.TypePath = temp_data[1];
					
					int.TryParse(temp_data[2], out intValue);
                    temp.TypeText = intValue;
                    // Only the exact lowercase text null means no list; an empty cell still parses
                    // to a single 0 entry.
                    if (temp_data[3] != "null")
                    {
                        string[] temp_data2 = temp_data[3].Split('|');
                        for (int j = 0; j < temp_data2.Length; j++)
                        {
                            int.TryParse(temp_data2[j], out intValue);
                            temp.ObstacleActiveIDs.Add(intValue);
                        }
                    }
                    else
                        temp.ObstacleActiveIDs = null;

                    //----------------------------------------------------------------------------

                    for (int j = 0; j < 10; j++)
                    {
                        // A cell of exactly 0 leaves the slot empty. Any other cell must hold
                        // three pipe-separated parts, or indexing temp_data3 throws.
                        if (temp_data[4 + j] != "0")
                        {
                            string[] temp_data3 = temp_data[4 + j].Split('|');
                            // The parts are ordered id, level, count, unlike the field order:
                            // 2001|5|3 sets npcID 2001, npcLevel 5 and npcCount 3.
                            int.TryParse(temp_data3[0], out intValue);
                            temp.npcID[j] = intValue;
                            int.TryParse(temp_data3[1], out intValue);
                            temp.npcLevel[j] = intValue;
                            int.TryParse(temp_data3[2], out intValue);
                            temp.npcCount[j] = intValue;
                        }
                    }

                    // Every accepted line must reach column 20, since columns 14 to 20 are indexed
                    // directly.
                    temp.npcPrefabPath = temp_data[14];

                    int.TryParse(temp_data[15], out intValue);
                    temp.npcSpawnType = intValue;

                    int.TryParse(temp_data[16], out intValue);
                    temp.npcAIType = intValue;

                    int.TryParse(temp_data[17], out intValue);
                    temp.npcFarawayType = intValue;

                    int.TryParse(temp_data[18], out intValue);
                    temp.TypeDescText = intValue;

                    int.TryParse(temp_data[19], out intValue);
                    temp.Reward = intValue;

                    int.TryParse(temp_data[20], out intValue);
                    temp.ScriptType = intValue;

					// Add throws if the key was already loaded, so each key may appear on only one
					// line.
					_data.Add(key, temp);
				}
			}
			
			return true;
		}
	}
}
