/*
 * Loads attack damage per pattern key. Each row after the header holds a key and ten damage
 * values, kept by key in a dictionary that a reload clears in place and GetData returns as is.
 */
using System.Collections.Generic;

// 좀비 공격 데미지 (ZP_Zombie_Damage), 키 = 공격 패턴 (CharTable.attack_pattern1-5, ZOMBIE_DAMAGE)
public class ZombieDamageTable : CSVLoader<ZombieDamageTable> {

	public struct sData
	{
		public int damage_1, damage_2, damage_3, damage_4, damage_5;		// 타격 순서별 데미지
		public int damage_6, damage_7, damage_8, damage_9, damage_10;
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
			// Rows with fewer than 11 fields or a non-numeric key are skipped. A damage field that
			// fails to parse stays 0, and the row is still added.
			if(split.Length < 11 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.damage_1);
			int.TryParse(split[2], out data.damage_2);
			int.TryParse(split[3], out data.damage_3);
			int.TryParse(split[4], out data.damage_4);
			int.TryParse(split[5], out data.damage_5);
			int.TryParse(split[6], out data.damage_6);
			int.TryParse(split[7], out data.damage_7);
			int.TryParse(split[8], out data.damage_8);
			int.TryParse(split[9], out data.damage_9);
			int.TryParse(split[10], out data.damage_10);
			_data.Add(key, data);
		}
		return true;
	}
}
