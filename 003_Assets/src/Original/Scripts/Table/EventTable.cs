/*
 * Parses a comma- or tab-separated event script into lists of logData grouped by the first column,
 * so every row sharing an id lands in one list in file order. Unlike the other tables, no header
 * row is skipped by index; a header is dropped only because its first cell fails to parse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class EventTable : CSVLoader<EventTable> {    

	public struct logData
	{
		public int Line;
		public int charID;			// 캐릭터 아이디
		public int TextType;		// 텍스트 타입
		public int TextID;			// 텍스트 아이디
		public int EmotionType;		// 이모션 타입
	}

	protected Dictionary<int, List<logData>> _data;

	public Dictionary<int, List<logData>> GetData()
	{
		return _data;
	}

	public override bool LoadFile(string filePath)
	{
		if(_data != null)
		{
			_data.Clear();
		}
		else
		{
			_data	=	new Dictionary<int, List<logData>>() ;
		}

		if(!base.LoadFile(filePath) )
			return false ;

		for (int i = 0; i < this._text.Length ; ++i)
		{
			string[] split = this._text[i].Split(new char [] { ',' });

			if(split.Length <= 1 )
			{
				split = this._text[i].Split(new char [] { '\t' });
				if(split.Length <= 1 )
					continue;
			}

			int arrData;

			if(int.TryParse(split[0], out arrData) == false)
				continue;

			// The list for a new id is created the first time it is seen, so repeated ids append
			// rows rather than throw.
			if(_data.ContainsKey(arrData) == false)
			{
				_data.Add(arrData, new List<logData>());
			}

			logData data 		= new logData();

			int n;

			int.TryParse(split[1], out n); 		data.Line			= n;
			int.TryParse(split[2], out n); 		data.charID			= n;
			int.TryParse(split[3], out n); 		data.TextType		= n;
			int.TryParse(split[4], out n); 		data.TextID			= n;
			int.TryParse(split[5], out n); 		data.EmotionType	= n;

			_data[arrData].Add(data);	
		} 

		return true;
	}
}
