using System.Collections.Generic;

// 랜덤 상자 (randombox): 호출하는 쪽은 키만 쓴다
public class RandomBoxTable : CSVLoader<RandomBoxTable> {

	public struct sData
	{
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
			int key;
			if(int.TryParse(this._text[i].Split(',')[0], out key))
				_data.Add(key, new sData());
		}
		return true;
	}
}
