/*
 * Loads a comma-separated table into a map from integer key to a weapon row. The row holds a text
 * ID, user character, slot, damage range, range, fire rate, critical, ammo capacity and prefab
 * path. The map is reset before the base load, and each line after the header is parsed.
 */
using System.Collections.Generic;
using System.Globalization;

// 무기 테이블 (ZP_Weapons)
public class WeaponTable : CSVLoader<WeaponTable> {

	public struct sData
	{
		public int nameID;		// 이름 텍스트
		public int useChar;		// 사용 캐릭터
		public int equipPos;		// 장착 위치 1, 2, 3 = 양손
		public int damege_min;
		public int damege_max;
		public float range;
		public float rateOfFire;
		public int critical;
		public int ammoCap;
		public string prefabPath;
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
			// Lines with fewer than eleven fields, or a key that isn't an integer, are skipped
			// without error.
			if(split.Length < 11 || int.TryParse(split[0], out key) == false)
				continue;

			sData data = new sData();
			int.TryParse(split[1], out data.nameID);
			int.TryParse(split[2], out data.useChar);
			int.TryParse(split[3], out data.equipPos);
			int.TryParse(split[4], out data.damege_min);
			int.TryParse(split[5], out data.damege_max);
			float.TryParse(split[6], NumberStyles.Float, CultureInfo.InvariantCulture, out data.range);
			float.TryParse(split[7], NumberStyles.Float, CultureInfo.InvariantCulture, out data.rateOfFire);
			int.TryParse(split[8], out data.critical);
			int.TryParse(split[9], out data.ammoCap);
			data.prefabPath = split[10];
			_data.Add(key, data);
		}
		return true;
	}
}
