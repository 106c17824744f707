/*
 * Reads a comma-separated table into a map from integer key to attack and health percentages.
 * LoadFile resets the map, lets the base loader fill _text, then parses each line after the
 * header.
 */
using System.Collections.Generic;
using System.Globalization;

// 리더 레벨별 좀비 강화 % (npcstatdesign)
public class NpcStatDesignTable : CSVLoader<NpcStatDesignTable> {

	public struct sData
	{
		public float APL;		// 공격력 %
		public float HPL;		// 체력 %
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
			// A line with fewer than three fields, or a key that isn't an integer, is skipped.
			if(split.Length < 3 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out data.APL);
			float.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out data.HPL);
			_data.Add(key, data);
		}
		return true;
	}
}
