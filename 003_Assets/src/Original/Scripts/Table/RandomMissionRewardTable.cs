using System.Collections.Generic;

// 랜덤 미션 보상 (randommission_reward): 돈, 경험치, 보상 상자 (mission_randombox, -1 = 없음)
public class RandomMissionRewardTable : CSVLoader<RandomMissionRewardTable> {

	// MissionRandomBoxTable.sItem.ItemType 값과 같다 (MissionReward.E_TYPE_ITEM 와 같은 번호)
	public enum E_TYPE_REWARD
	{
		E_TYPE_WEAPON = 2,
		E_TYPE_PARTS = 3,
		E_TYPE_TALISMAN = 4,
		E_TYPE_MONEY = 7,
		E_TYPE_EXP = 9,
		E_TYPE_SCORE = 10,
	}

	public struct sReward
	{
		public E_TYPE_REWARD type;
		public int NO;			// 상자 아이템 번호 (randomweapons / randomparts / talisman 키)
		public int value;		// 돈, 경험치, 점수
	}

	public struct sData
	{
		public int Money;
		public int Exp;
		public List<int> ItemBoxID;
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
			int.TryParse(split[1], out data.Money);
			int.TryParse(split[2], out data.Exp);
			data.ItemBoxID = new List<int>();
			for (int j = 3; j < split.Length; j++)
			{
				int box;
				if(int.TryParse(split[j], out box))
					data.ItemBoxID.Add(box);
			}
			_data.Add(key, data);
		}
		return true;
	}
}
