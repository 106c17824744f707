/*
 * Loads the parts CSV into a dictionary keyed by part id. Each row holds the weapon id, the slot
 * type 0 to 3, and the name id.
 */
using System.Collections.Generic;

// 부품 테이블 (ZP_Parts)
public class PartsTable : CSVLoader<PartsTable> {

	public struct sData
	{
		public int weaponID;		// 장착 무기
		public int type;		// 무기 슬롯 0-3
		public int nameID;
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
			// Rows with fewer than four fields, or a non-integer key, are skipped. A field that
			// fails to parse becomes 0.
			if(split.Length < 4 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.weaponID);
			int.TryParse(split[2], out data.type);
			int.TryParse(split[3], out data.nameID);
			// Dictionary.Add throws on a duplicate key, which stops the load.
			_data.Add(key, data);
		}
		return true;
	}
}
