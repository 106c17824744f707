/*
 * Loads a comma-separated table into a map from integer key to a skill row holding character,
 * level, text IDs, attack geometry, timings, amount, price and a prefab path. The map is cleared
 * or created before the base load. Then every line after the header that has sixteen fields and an
 * integer key is parsed.
 */
using System.Collections.Generic;
using System.Globalization;

// 액티브 스킬 테이블 (ZP_Skill), 키 = 캐릭터 * 10 + 레벨
public class SkillTable : CSVLoader<SkillTable> {

	public struct sData
	{
		public int charID;
		public int level;
		public int nameID;
		public int descID;
		public int equipPos;		// 공격 위치
		public int attackDir;		// 스킬 방향
		public float range;		// 공격 거리
		public float angle;		// 공격 범위
		public bool movement;		// 시전 중 이동 가능 (1)
		public float durationTime;		// 초
		public float coolTime;		// 초
		public int amount;		// 공격력/회복량
		public int count;		// 빈도수
		public int price;		// 레벨업 비용 (bucks)
		public string prefabPath;
	}

	protected Dictionary<int, sData> _data;

	public Dictionary<int, sData> GetData()
	{
		return _data;
	}

	public override bool LoadFile(string filePath)
	{
		if(_data != null)
			_data.Clear();
		else
			_data = new Dictionary<int, sData>();

		if(!base.LoadFile(filePath))
			return false;

		for (int i = 1; i < this._text.Length; i++)	// 첫 줄은 무시
		{
			string[] split = this._text[i].Split(',');
			int key;
			if(split.Length < 16 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.charID);
			int.TryParse(split[2], out data.level);
			int.TryParse(split[3], out data.nameID);
			int.TryParse(split[4], out data.descID);
			int.TryParse(split[5], out data.equipPos);
			int.TryParse(split[6], out data.attackDir);
			float.TryParse(split[7], NumberStyles.Float, CultureInfo.InvariantCulture, out data.range);
			float.TryParse(split[8], NumberStyles.Float, CultureInfo.InvariantCulture, out data.angle);
			// Only the exact text "1" sets movement; "true", " 1" or anything else gives false.
			data.movement = split[9] == "1";
			// An unparsable duration or cooldown stays 0 rather than failing the row.
			float.TryParse(split[10], NumberStyles.Float, CultureInfo.InvariantCulture, out data.durationTime);
			float.TryParse(split[11], NumberStyles.Float, CultureInfo.InvariantCulture, out data.coolTime);
			int.TryParse(split[12], out data.amount);
			int.TryParse(split[13], out data.count);
			int.TryParse(split[14], out data.price);
			data.prefabPath = split[15];
			// A key already present makes Add throw, ending the load at that line.
			_data.Add(key, data);
		}
		return true;
	}
}
