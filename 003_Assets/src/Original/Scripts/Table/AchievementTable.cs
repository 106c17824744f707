/*
 * Parses a comma- or tab-separated achievement table into a dictionary keyed by the first column,
 * filling each sData from the next nine columns. The header row and any row whose first cell is
 * not an integer are skipped.
 */
using System.Collections.Generic;

public class AchievementTable : CSVLoader<AchievementTable> {   
	
	public struct sData
	{
		public int gameDataID;
		public int targetCount;
		public int rewardCash;
		public int rewardGold;
		public int rewardCanFood;
		public int titleID;
		public int titleDescID;
		public int ConditionID;
		public int preAchievement;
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
			
			// Commas are tried first; a row with no comma is split again on tabs, and a row with
			// neither is skipped.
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
																			
			// A cell that fails to parse leaves n at 0, so blank reward or condition cells load as
			// zero.
			int.TryParse(split[1], out n); data.gameDataID 					= 	n;			
			int.TryParse(split[2], out n); data.targetCount 				= 	n;								
			int.TryParse(split[3], out n); data.rewardCash 					= 	n;								
			int.TryParse(split[4], out n); data.rewardGold 					= 	n;		
			int.TryParse(split[5], out n); data.rewardCanFood 				= 	n;		
			int.TryParse(split[6], out n); data.titleID						= 	n;							
			int.TryParse(split[7], out n); data.titleDescID 				= 	n;			
			int.TryParse(split[8], out n); data.ConditionID 				= 	n;			
			int.TryParse(split[9], out n); data.preAchievement				= 	n;													
			
			// Add throws on a repeated key, so each achievement id must appear only once in the
			// file.
			_data.Add(key, data);	
		} 
		
		return true;
	}
}
