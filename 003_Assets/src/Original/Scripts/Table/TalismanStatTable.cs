/*
 * Loads the talisman stat CSV into a dictionary keyed by talisman id. Each row has nine columns:
 * the key, then name, element, rank and five stat values.
 */
using System.Collections.Generic;

// 부적 능력치 (talismanstat)
public class TalismanStatTable : CSVLoader<TalismanStatTable> {

	public struct sData
	{
		public int nameID;
		public int element;		// 1 Iron ... 5 Onyx
		public int rank;
		public int hp;
		public int def;
		public int cbt;
		public int agi;
		public int mrk;
	}

	protected Dictionary<int, sData> _data;

	public Dictionary<int, sData> GetData()
	{
		return _data;
	}

	public override bool LoadFile(string filePath)
	{
		// The table is emptied before the base load, so a failed load leaves it empty rather than
		// holding old rows.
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
			// Rows with fewer than nine fields, or a non-integer first field, are skipped.
			if(split.Length < 9 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			// Fields that fail to parse become 0, so the row is still kept.
			int.TryParse(split[1], out data.nameID);
			int.TryParse(split[2], out data.element);
			int.TryParse(split[3], out data.rank);
			int.TryParse(split[4], out data.hp);
			int.TryParse(split[5], out data.def);
			int.TryParse(split[6], out data.cbt);
			int.TryParse(split[7], out data.agi);
			int.TryParse(split[8], out data.mrk);
			// A repeated key makes Add throw, which aborts the rest of the load.
			_data.Add(key, data);
		}
		return true;
	}
}
