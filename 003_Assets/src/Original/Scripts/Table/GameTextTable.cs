/*
 * Loads tab-separated text strings keyed by integer id, and Init loads the "text" asset, so the
 * table is filled as soon as the singleton initializes.
 */
using System.Collections.Generic;

public class GameTextTable : CSVLoader<GameTextTable> {    
	
	public struct sData
	{
		public string desc;					// 글내용.	
	}
	
	protected Dictionary<int, sData> _data ;
	
	public Dictionary<int, sData> GetData()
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
			_data	=	new Dictionary<int, sData>() ;
		}
		
		if(!base.LoadFile(filePath) )
			return false ;
		
		for (int i = 1; i < this._text.Length ; i++)	// 첫 줄은 무시.
		{  
			// Only tabs separate columns here, so commas can appear inside the text.
			string[] split = this._text[i].Split(new char [] { '\t' });
			
			if(split.Length <= 1 )
				continue;
					
			int n;
			
			if(int.TryParse(split[0], out n) == false)
			{
				continue;
			}																												
			
			int key 													= 	n;
			sData data 													= 	new sData(); 							
			
			data.desc													= 	split[1];
			// Turns the two-character sequence backslash-n written in the table into a real line
			// break.
			data.desc													= 	data.desc.Replace("\\n", "\n");
			
			_data.Add(key, data);		
		} 

		return true;
	}
	
	public override void Init()
	{
		LoadFile("text");
		DontDestroyOnLoad(gameObject);
	}
}
