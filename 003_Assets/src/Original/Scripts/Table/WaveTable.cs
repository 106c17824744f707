/*
 * Loads the survival wave table. Each row after the header gives a key, a maximum count, then as
 * many (npc id, npc count) pairs as fit. Rows are kept by key in a dictionary that a reload clears
 * in place.
 */
using System.Collections.Generic;

// 서바이벌 웨이브 (wave), 키 1-10: 최대 수, (npcID, npcCount) 쌍
public class WaveTable : CSVLoader<WaveTable> {

	public struct sData
	{
		public int maxCount;		// 동시에 나오는 최대 좀비 수
		public int[] npcID;
		public int[] npcCount;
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
			if(split.Length < 4 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.maxCount);
			// Pairs start after the first two columns, so 7 fields give (7-2)/2 = 2 pairs and an
			// odd trailing field is dropped.
			int count = (split.Length - 2) / 2;
			data.npcID = new int[count];
			data.npcCount = new int[count];
			for (int j = 0; j < count; j++)
			{
				int.TryParse(split[2 + j * 2], out data.npcID[j]);
				int.TryParse(split[3 + j * 2], out data.npcCount[j]);
			}
			_data.Add(key, data);
		}
		return true;
	}
}
