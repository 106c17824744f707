/*
 * Loads mission definitions from delimited text into a dictionary keyed by column 0. Each row
 * spans 33 columns: eight integer fields, ten NPC slots, a start position, four character ID and
 * level pairs, and three event IDs. LoadFile resets _data, lets the base loader read the file into
 * _text, allocates fixed-size arrays for each row, and then fills them column by column. Callers
 * reach the parsed rows through GetData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

//미션표
public class MissionTable : CSVLoader<MissionTable>
{
    //구조체
    public struct sData
    {
        public int mapID; //미션을 수행할 맵ID
        public int type; //미션종류(1:처치,2:탈출,3:해독제 사용등)
        public int missionName; //미션이름
        public int missionDesc; //미션설명
        public int missionClear; //미션클리어 조건설명
        public int condition1;
        public int condition2;
        public int condition3;
        public int[] npcID; //등장시킬 몹아이디
        public int[] npcCount; //소환개체수
        public int[] npcLevel; //몬스터레벨
        public int[] bossID; //보스유닛아이디
        public int[] bossCount; //보스유닛갯수
        public float stPosX; //스타트위치x좌표
        public float stPosY; //스타트위치y좌표
        public float stPosZ; //스타트위치z좌표
        public int charID1; //앉을수있는캐릭터아이디1
        public int charID2; //앉을수있는캐릭터아이디2
        public int charID3; //앉을수있는캐릭터아이디3
        public int charID4; //앉을수있는캐릭터아이디4
        public float[] charLevel; //캐릭터레벨
        public int startEvent; //미션시작시 이벤트처리스킬아이디
        public int middleEvent; //미션중일때 이벤트처리스킬아이디
        public int endEvent; //미션종료시 이벤트처리스킬아이디
    }
    //구조체

    //멤버변수
    protected Dictionary<int, sData> _data;
    //멤버변수

    //메소드
    public MissionTable() { }
    //메소드

    //프로퍼티
    public Dictionary<int, sData> GetData()
    {
        // Returns the dictionary itself; it is null before LoadFile and is emptied at the start of
        // each reload.
        return _data;
    }
    //프로퍼티

    //로컬 정보 읽기
    public override bool LoadFile(string filePath)
    {
        // Clearing rather than replacing the dictionary keeps any reference from GetData pointing
        // at current data.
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
            // Index 0 is skipped, and a line with fewer than two fields after both comma and tab
            // splitting is ignored.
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
                // A row whose first cell is not an integer is skipped; a repeated key throws at
                // Add.
                if (int.TryParse(temp_data[0], out key))
                {
                    int intValue;
                    float floatValue;
                    sData temp = new sData();

                    // Ten NPC slots match columns 9 to 18, and four character levels match the
                    // four character ID fields. bossID and bossCount get two slots each, but this
                    // loader writes nothing into them, so they stay 0.
                    temp.npcID = new int[10];
                    temp.npcCount = new int[10];
                    temp.npcLevel = new int[10];
                    temp.bossID = new int[2];
                    temp.bossCount = new int[2];
                    temp.charLevel = new float[4];

                    //----------------------------------------------------------------------------

                    int.TryParse(temp_data[1], out intValue);
                    // Columns 1 to 8 are plain integers taken in struct order; an unparsable cell
                    // gives 0.
                    temp.mapID = intValue;

                    int.TryParse(temp_data[2], out intValue);
                    temp.type = intValue;

                    int.TryParse(temp_data[3], out intValue);
                    temp.missionName = intValue;

                    int.TryParse(temp_data[4], out intValue);
                    temp.missionDesc = intValue;

                    int.TryParse(temp_data[5], out intValue);
                    temp.missionClear = intValue;

                    int.TryParse(temp_data[6], out intValue);
                    temp.condition1 = intValue;

                    int.TryParse(temp_data[7], out intValue);
                    temp.condition2 = intValue;

                    int.TryParse(temp_data[8], out intValue);
                    temp.condition3 = intValue;

                    //----------------------------------------------------------------------------

                    for (int j = 0; j < 10; j++)
                    {
                        // A cell holding exactly "0" marks an empty slot, which is left at 0 in
                        // all three arrays. Any other text, an empty cell included, is split on
                        // '|' and must have three parts.
                        if (temp_data[9 + j] != "0")
                        {
                            // The order inside a cell is id, level, count. For example, "2001|5|3"
                            // sets npcID 2001, npcLevel 5 and npcCount 3 in slot j.
                            string[] temp_data1 = temp_data[9 + j].Split('|');
                            int.TryParse(temp_data1[0], out intValue);
                            temp.npcID[j] = intValue;
                            int.TryParse(temp_data1[1], out intValue);
                            temp.npcLevel[j] = intValue;
                            int.TryParse(temp_data1[2], out intValue);
                            temp.npcCount[j] = intValue;
                        }
                    }
                    //----------------------------------------------------------------------------

                    float.TryParse(temp_data[19], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    // Columns 19 to 21 are the start position, parsed with the invariant culture
                    // so '.' is the decimal point.
                    temp.stPosX = floatValue;

                    float.TryParse(temp_data[20], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.stPosY = floatValue;

                    float.TryParse(temp_data[21], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.stPosZ = floatValue;

                    // Columns 22 to 29 alternate character ID and level. The ID in column 22 pairs
                    // with charLevel[0] in column 23, and so on up to column 28 with charLevel[3]
                    // in column 29.
                    int.TryParse(temp_data[22], out intValue);
                    temp.charID1 = intValue;

                    float.TryParse(temp_data[23], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.charLevel[0] = floatValue;

                    int.TryParse(temp_data[24], out intValue);
                    temp.charID2 = intValue;

                    float.TryParse(temp_data[25], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.charLevel[1] = floatValue;

                    int.TryParse(temp_data[26], out intValue);
                    temp.charID3 = intValue;

                    float.TryParse(temp_data[27], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                    temp.charLevel[2] = floatValue;

                    int.TryParse(temp_data[28], out intValue);
                    temp.charID4 = intValue;
                    float.TryParse(temp_data[29], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);

                    temp.charLevel[3] = floatValue;

                    // Columns 30 to 32 are the start, middle and end event IDs; a value that fails
                    // to parse gives 0.
                    int.TryParse(temp_data[30], out intValue);
                    temp.startEvent = intValue;

                    int.TryParse(temp_data[31], out intValue);
                    temp.middleEvent = intValue;

                    int.TryParse(temp_data[32], out intValue);
                    temp.endEvent = intValue;

                    _data.Add(key, temp);
                }
            }

            return true;
        }
    }
}
