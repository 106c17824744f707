/*
 * Parses a comma-separated table into a map from integer key to a weapon ID with Atk, Amm, Cri and
 * Rng values. The map is reset, the base loader fills _text, and each line after the header is
 * read.
 */
using System.Collections.Generic;
using System.Globalization;

// 무기 상자 결과 (randomweapons), 키 = 등급 줄
public class RandomWeaponTable : CSVLoader<RandomWeaponTable> {

	public struct sData
	{
		public int itemID;		// 무기 ID
		public int Atk;
		public int Amm;
		public int Cri;
		public float Rng;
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
			// A line needs six fields; shorter ones, or ones whose key isn't an integer, are
			// skipped.
			if(split.Length < 6 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.itemID);
			int.TryParse(split[2], out data.Atk);
			int.TryParse(split[3], out data.Amm);
			int.TryParse(split[4], out data.Cri);
			float.TryParse(split[5], NumberStyles.Float, CultureInfo.InvariantCulture, out data.Rng);
			_data.Add(key, data);
		}
		return true;
	}
}
