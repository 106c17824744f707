/*
 * Reads a comma-separated table into a map from integer key to a part ID and a float value: the
 * map is reset, the base loader is called, then each line after the header is parsed.
 */
using System.Collections.Generic;
using System.Globalization;

// 부품 상자 결과 (randomparts), 키 = 등급 줄
public class RandomPartsTable : CSVLoader<RandomPartsTable> {

	public struct sData
	{
		public int ItemID;		// 부품 ID
		public float Value;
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
			if(split.Length < 3 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.ItemID);
			// The invariant culture keeps "1.5" as 1.5 whatever the device locale; a failed parse
			// leaves 0.
			float.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out data.Value);
			_data.Add(key, data);
		}
		return true;
	}
}
