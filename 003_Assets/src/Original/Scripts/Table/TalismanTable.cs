/*
 * Loads a comma-separated talisman table into a dictionary keyed by the first column's integer.
 * Each row after the header needs at least five fields. GetData hands out the live dictionary,
 * which a reload clears in place.
 */
using System.Collections.Generic;

// 부적 테이블 (talisman)
public class TalismanTable : CSVLoader<TalismanTable> {

	public struct sData
	{
		public int _id;		// 이미지 번호
		public int _name;		// 이름 텍스트
		public int _level;
		public int _use_level;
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
			if(split.Length < 5 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data._id);
			int.TryParse(split[2], out data._name);
			int.TryParse(split[3], out data._level);
			int.TryParse(split[4], out data._use_level);
			// A key that is already loaded makes Add throw ArgumentException, so later rows are
			// not read.
			_data.Add(key, data);
		}
		return true;
	}
}
