/*
 * Loads a two-column level-to-experience table into a dictionary keyed by the first column,
 * skipping the header and any row that doesn't start with an integer.
 */
using System.Collections.Generic;

public class ExpTable : CSVLoader<ExpTable> {    
	
	public struct sData
	{
		public int Exp;		// 도달 경험치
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
		
		for (int i = 1; i < this._text.Length ; i++)	// 첫 줄은 무시
		{  
			string[] split = this._text[i].Split(new char [] { ',' });
			
			// Falls back to tab separation when a row has no comma.
			if(split.Length <= 1 )
			{
				split = this._text[i].Split(new char [] { '\t' });
				if(split.Length <= 1 )
					continue;			
			}
					
			int n;
			
			if(int.TryParse(split[0], out n) == false)
			{
				continue;
			}
			
			int key 						= 	n;
			sData data 						= 	new sData(); 							
																																		
			// An unparsable second cell stores 0 as Exp; a repeated key makes Add throw.
			int.TryParse(split[1], out n); data.Exp						= 	n;								
			
			_data.Add(key, data);		
		} 

		return true;
	}
}
