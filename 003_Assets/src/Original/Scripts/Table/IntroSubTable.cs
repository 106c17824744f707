/*
 * Loads intro page text entries from delimited text and groups them by page number. Rows of the
 * same page are kept in file order in one list. LoadFile resets the dictionary, has the base
 * loader fill _text, then parses every line into a subData and appends it to its page's list.
 */
using System.Collections.Generic;
using System.Globalization;

public class IntroSubTable : CSVLoader<IntroSubTable> {
    public struct subData
    {
        public int pageNum;
        public int order;
        public string desc;
        public float posX;
        public float posY;
        public int pivot;
        public int linkline;
    }

    protected Dictionary<int, List<subData>> _data;

    public Dictionary<int, List<subData>> GetData()
    {
        return _data;
    }

    public override bool LoadFile(string filePath)
    {
        if (_data != null)
        {
            _data.Clear();
        }
        else
        {
            _data = new Dictionary<int, List<subData>>();
        }

        if (!base.LoadFile(filePath))
            return false;

        # region 스크립트 파일 읽어들이는 부분

        for (int i = 0; i < this._text.Length; ++i)
        {
            // Lines containing a tab are split on every tab. Other lines are split on commas,
            // capped at seven pieces, so the last piece (the description) may itself contain
            // commas. Example: 3,1,0.5,0.2,0,1,Hi, there gives split[6] = "Hi, there".
            string[] split = this._text[i].IndexOf('\t') >= 0 ? this._text[i].Split(new char[] { '\t' }) : this._text[i].Split(new char[] { ',' }, 7);

            if (split.Length <= 1)
            {
                split = this._text[i].Split(new char[] { '\t' });
                if (split.Length <= 1)
                    continue;
            }

            int n;

            // 키는 페이지 번호 
            int key = 0;
            if (int.TryParse(split[0], out key) == false)
            {
                // 페이지 번호가 없다면 무시
                continue;
            }

            // A page's list is created on its first row, and later rows with the same key append
            // to it.
            if (_data.ContainsKey(key) == false)
            {
                _data.Add(key, new List<subData>());
            }

            // 자료구조 초기화
            subData data = new subData();
            float f;

            // Indexes 1 to 6 are read without a count check, so a kept row needs seven pieces.
            // Failed parses leave 0.
            int.TryParse(split[1], out n); data.order = n;
            float.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.posX = f;
            float.TryParse(split[3], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.posY = f;
            int.TryParse(split[4], out n); data.pivot = n;
            int.TryParse(split[5], out n); data.linkline = n;
            
            data.desc = split[6];

            _data[key].Add(data);
        }


        #endregion

        return true;
    }


}
