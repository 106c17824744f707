/*
 * Loads a character stats table from delimited text into a dictionary keyed by the integer in each
 * row's first column. LoadFile empties or creates the dictionary, then has the base loader read
 * the file into _text. It then parses each row after the first into an sData value. GetData hands
 * out that same dictionary, so callers see the result of the latest load.
 */
using System.Collections.Generic;
using System.Globalization;

public class CharTable : CSVLoader<CharTable> {    
	
	/// <summary>
	/// One parsed row. The column order in LoadFile differs from the field order here: column 1
	/// goes to name_Id, column 2 to classtxt_id and column 3 to job_Id.
	/// </summary>
	public struct sData
	{
		public int job_Id;
		public int classtxt_id;
		public int name_Id;
		public int sex;
		public int damage;
		public float defense;
		public float critical;
		public int health;
		public float speed;
		public float damageUp;
		public float defenseUp;
		public float criticalUp;
		public float healthUp;
		public float speedUp;		
		public int score;
		public int type;
		public int attack_pattern1;
		public int attack_pattern2;
		public int attack_pattern3;
		public int attack_pattern4;
		public int attack_pattern5;
		public string prefabPath;
	}
	
	protected Dictionary<int, sData> _data ; 
	
	public Dictionary<int, sData> GetData()
	{
		return _data;
	}
	    
	public override bool LoadFile(string filePath)
	{
		// Clearing instead of reallocating keeps any reference obtained earlier from GetData
		// pointing at the live table.
		if(_data != null)
		{
			_data.Clear();
		}
		else
		{
			_data	=	new Dictionary<int, sData>() ;
		}
		
		// If the base read fails, the dictionary stays empty and false is returned.
		if(!base.LoadFile(filePath) )
			return false ;
		
		for (int i = 1; i < this._text.Length ; i++)	// 첫 줄은 무시
		{  
			// A comma split is tried first. A line with no comma yields one piece and falls back
			// to a tab split, and a line with neither is skipped, which also drops blank lines.
			string[] split = this._text[i].Split(new char [] { ',' });
			
			if(split.Length <= 1 )
			{
				split = this._text[i].Split(new char [] { '\t' });
				if(split.Length <= 1 )
					continue;			
			}
					
			int n;
			
			// Rows whose first cell is not an integer are skipped, such as stray header or note
			// lines.
			if(int.TryParse(split[0], out n) == false)
			{
				continue;
			}
			
			int key 						= 	n;
			sData data 						= 	new sData(); 							
			float f;
																				
			// Cells are read by fixed index, so a data row needs at least 23 cells (0 to 22). A
			// cell that fails to parse leaves 0 in n or f, because TryParse writes the type
			// default on failure; a blank damage cell therefore gives damage 0.
			int.TryParse(split[1], out n); data.name_Id		 				= 	n;			
			int.TryParse(split[2], out n); data.classtxt_id		 			= 	n;						
			int.TryParse(split[3], out n); data.job_Id		 				= 	n;												
			int.TryParse(split[4], out n); data.sex 						= 	n;				
			int.TryParse(split[5], out n); data.damage	 					= 	n;					
			
			// Floats use the invariant culture, so "1.5" parses as 1.5 even where the system
			// decimal separator is a comma.
			float.TryParse(split[6], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.defense 					= 	f;			
			float.TryParse(split[7], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.critical 					= 	f;			
			
			int.TryParse(split[8], out n); data.health	 					= 	n;					
			
			float.TryParse(split[9], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.speed 					= 	f;			
			float.TryParse(split[10], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.damageUp 				= 	f;						
			float.TryParse(split[11], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.defenseUp 				= 	f;						
			float.TryParse(split[12], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.criticalUp 				= 	f;						
			float.TryParse(split[13], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.healthUp	 				= 	f;					
			float.TryParse(split[14], NumberStyles.Float, CultureInfo.InvariantCulture, out f); data.speedUp	 				= 	f;									
			
			int.TryParse(split[15], out n); data.score						= 	n;					
			int.TryParse(split[16], out n); data.type						= 	n;								
			int.TryParse(split[17], out n); data.attack_pattern1			= 	n;	
			int.TryParse(split[18], out n); data.attack_pattern2			= 	n;	
			int.TryParse(split[19], out n); data.attack_pattern3			= 	n;	
			int.TryParse(split[20], out n); data.attack_pattern4			= 	n;	
			int.TryParse(split[21], out n); data.attack_pattern5			= 	n;	
			
			data.prefabPath = split[22];								
			
			// Add throws when the key is already present, so the ids in the first column must be
			// unique across the file.
			_data.Add(key, data);
		} 

		return true;
	}
}
