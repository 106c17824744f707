/*
 * Loads a comma-separated table into a map from integer key to one row of fifteen columns: owner
 * character, level, name and description text IDs, a price and eight float modifiers. LoadFile
 * clears or creates the map before the base load, so a failed reload leaves it empty, then parses
 * each line after the header.
 */
using System.Collections.Generic;
using System.Globalization;

// 리더(패시브) 스킬 테이블 (leaderskill)
public class ReaderSkillTable : CSVLoader<ReaderSkillTable> {

	public struct sData
	{
		public int charID;
		public int level;
		public int nameID;
		public int descID;
		public int gamedescID;		// 게임 중 설명
		public int price;		// 레벨업 비용 (bucks)
		public float attack;
		public float defence;
		public float critical;
		public float itemrange;
		public float skillcool;
		public float hp;
		public float itemheal;
		public float regenHp;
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
			// A line needs all fifteen fields (the key plus fourteen values); any shorter line, or
			// a key that isn't an integer, is dropped without notice.
			if(split.Length < 15 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.charID);
			int.TryParse(split[2], out data.level);
			int.TryParse(split[3], out data.nameID);
			int.TryParse(split[4], out data.descID);
			int.TryParse(split[5], out data.gamedescID);
			int.TryParse(split[6], out data.price);
			// Floats use the invariant culture, so a decimal point parses the same on every
			// locale; a value that fails to parse stays 0.
			float.TryParse(split[7], NumberStyles.Float, CultureInfo.InvariantCulture, out data.attack);
			float.TryParse(split[8], NumberStyles.Float, CultureInfo.InvariantCulture, out data.defence);
			float.TryParse(split[9], NumberStyles.Float, CultureInfo.InvariantCulture, out data.critical);
			float.TryParse(split[10], NumberStyles.Float, CultureInfo.InvariantCulture, out data.itemrange);
			float.TryParse(split[11], NumberStyles.Float, CultureInfo.InvariantCulture, out data.skillcool);
			float.TryParse(split[12], NumberStyles.Float, CultureInfo.InvariantCulture, out data.hp);
			float.TryParse(split[13], NumberStyles.Float, CultureInfo.InvariantCulture, out data.itemheal);
			float.TryParse(split[14], NumberStyles.Float, CultureInfo.InvariantCulture, out data.regenHp);
			_data.Add(key, data);
		}
		return true;
	}
}
