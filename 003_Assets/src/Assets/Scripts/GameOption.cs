/*
 * Keeps game-wide settings and cheat toggles in a singleton that survives scene loads, and stores
 * them as key=value lines in a text file under Application.persistentDataPath. Init applies the
 * defaults from Reset and then calls LoadFromFile, which overrides only the keys it finds in the
 * file. A missing file is created by SaveToFile from the defaults. A file whose stored nVersion is
 * lower than _nVersion is rewritten after loading, so keys added later are written out with their
 * current values. Section headers are written to the file but ignored on load, because keys are
 * found by text search anywhere in the contents.
 */
using UnityEngine;

using System.IO;

public class GameOption : MonoSingleton<GameOption> {
	
	//シーン遷移用
	public bool bNoIntro;

	public int nTestID;
	public bool bLogEnable;
	public bool bShowFPS;
	public bool bEnableParticle = true;	
	public bool bAttackSquads = true;
	public bool bAttackZombies = true;
	public bool bPhoenixSquad;
	public bool bAdventureAllOpen;
	
	public int nWaveForceLavel;
	public int nWaveZombieID;
	public bool bWaveNoTimeOut;	
	
	public bool bTextureMemory;
	
	public bool bBGMSound = true;
	public bool bEffectSound = true;
	
	/// <summary>
	/// Compared with the file's stored nVersion at the end of LoadFromFile. For example, a file
	/// holding nVersion=21 is rewritten because 22 &gt; 21, while a file holding nVersion=22 is
	/// left as it was read.
	/// </summary>
	protected int _nVersion = 22;
	/// <summary>
	/// Joined to persistentDataPath with "/" in both LoadFromFile and SaveToFile, so both read and
	/// write the same path.
	/// </summary>
	protected string strFilename = "option.dat";
	
	/// <summary>
	/// Defaults applied by Init before the file is read; any key missing from the file keeps the
	/// value set here.
	/// </summary>
	void Reset()
	{
		Zombie.LogForce("GameOption Reset --------------------");
		//シーン遷移用
		bNoIntro = true;

		nTestID = 0;
		bLogEnable = false;
		bShowFPS = false;
		bPhoenixSquad = false;
		nWaveForceLavel = 0;
		bAdventureAllOpen = false;
		nWaveZombieID = 0;
		bEnableParticle = true;	
		bAttackSquads = true;
		bAttackZombies = true;
		bTextureMemory = false;
		
		bBGMSound = true;
		bEffectSound = true;
	}
	
	void Start() {
		
	}
	
	/// <summary>
	/// Reset must run before LoadFromFile. Loading assigns only the keys found in the file, and
	/// when the file is absent SaveToFile writes whatever the fields hold at that moment.
	/// </summary>
	public override void Init()
	{
		DontDestroyOnLoad(gameObject);
		Reset();
		LoadFromFile();
	}
	
	void OnApplicationQuit() {
	}
	
	void OnDestroy()
	{
		Zombie.LogForce("GameOption Destroy --------------------");
	}
	
	/// <summary>
	/// Returns the text between "key=" and the next CRLF, or up to the end of contents if no CRLF
	/// follows, and returns empty when the key is absent. For example, contents
	/// "nVersion=22\r\nbNoIntro=True\r\n" with key bNoIntro gives "True". Only the first occurrence
	/// of the key is read.
	/// </summary>
	string PasingContents(string contents, string findKey)
	{
		string Return = string.Empty;
			
		string str = findKey + "=";
		int startIndex = contents.IndexOf(str, 0);
			
		//not foud -> Return empty
		if( startIndex < 0 )
			return Return;
			
		// CRLF is the line terminator that AddOptionToString writes, so it marks the end of each
		// value.
		int lastIndex = contents.IndexOf("\r\n", startIndex);
		//line end not found
		if( lastIndex < 0 )
		{
			lastIndex = contents.Length;
		}
			
		Return = contents.Substring( startIndex + str.Length, lastIndex - startIndex - str.Length  );
		return Return;
	}
	
	/// <summary>
	/// Appends one "key=value" line ending in CRLF, the format that PasingContents reads back.
	/// </summary>
	void AddOptionToString(ref string contents, string findKey, string value)
	{
		contents += findKey.ToString() + "=" + value.ToString() + "\r\n";
	}
	
	public void LoadFromFile()
	{
		Zombie.LogForce("\r\n[GameOption]");
		
		string filepath = Application.persistentDataPath + "/" + strFilename;
 		// With no file there is nothing to read, so the current defaults are written out and
 		// loading stops there.
 		if(!File.Exists(filepath))
		{
			SaveToFile();
			
			return;
		}
		
		string contents = File.ReadAllText(filepath);
		string str;
		// -1 stands for a file without an nVersion key, which makes the version check at the end
		// rewrite it.
		int nofileVersion = -1;
		
		str = PasingContents(contents, "nVersion");
		// Each value is assigned only when its key is found. int.Parse and bool.Parse throw on
		// text they cannot read, so a value such as "yes" ends the load at that key.
		if( str.Length > 0 )
			nofileVersion = int.Parse(str);
		
		Zombie.LogForce("GameOption.LoadFromFile (Ver." + nofileVersion.ToString() + ")");

		//-- Setting 로드 - 시작
		str = PasingContents(contents, "bNoIntro");
		// bool.Parse accepts the "True"/"False" text that bool.ToString writes, ignoring case.
		if( str.Length > 0 )
			bNoIntro = bool.Parse(str);
		Zombie.LogForce("GameOption.bNoIntro : " + bNoIntro.ToString() );
		
		//-- Setting 로드 - 끝

		str = PasingContents(contents, "nTestID");
		if( str.Length > 0 )
			nTestID = int.Parse(str);
		Zombie.LogForce("GameOption.nTestID : " + nTestID.ToString() );
		
		str = PasingContents(contents, "bLogEnable");
		if( str.Length > 0 )
			bLogEnable = bool.Parse(str);
		Zombie.LogForce("GameOption.bLogEnable : " + bLogEnable.ToString() );
		
		str = PasingContents(contents, "bShowFPS");
		if( str.Length > 0 )
			bShowFPS = bool.Parse(str);
		Zombie.LogForce("GameOption.bShowFPS : " + bShowFPS.ToString() );
		
		str = PasingContents(contents, "bAdventureAllOpen");
		if( str.Length > 0 )
			bAdventureAllOpen = bool.Parse(str);
		Zombie.LogForce("GameOption.bAdventureAllOpen : " + bAdventureAllOpen.ToString() );
		
		str = PasingContents(contents, "bPhoenixSquad");
		if( str.Length > 0 )
			bPhoenixSquad = bool.Parse(str);
		Zombie.LogForce("GameOption.bPhoenixSquad : " + bPhoenixSquad.ToString() );
		
		str = PasingContents(contents, "nWaveForceLavel");
		if( str.Length > 0 )
			nWaveForceLavel = int.Parse(str);
		Zombie.LogForce("GameOption.nWaveForceLavel : " + nWaveForceLavel.ToString() );
		
		str = PasingContents(contents, "nWaveZombieID");
		if( str.Length > 0 )
			nWaveZombieID = int.Parse(str);
		Zombie.LogForce("GameOption.nWaveZombieID : " + nWaveZombieID.ToString() );
		
		str = PasingContents(contents, "bWaveNoTimeOut");
		if( str.Length > 0 )
			bWaveNoTimeOut = bool.Parse(str);
		Zombie.LogForce("GameOption.bWaveNoTimeOut : " + bWaveNoTimeOut.ToString() );
		
		str = PasingContents(contents, "bEnableParticle");
		if( str.Length > 0 )
			bEnableParticle = bool.Parse(str);
		Zombie.LogForce("GameOption.bEnableParticle : " + bEnableParticle.ToString() );
		
		str = PasingContents(contents, "bAttackSquads");
		if( str.Length > 0 )
			bAttackSquads = bool.Parse(str);
		Zombie.LogForce("GameOption.bAttackSquads : " + bAttackSquads.ToString() );
		
		str = PasingContents(contents, "bAttackZombies");
		if( str.Length > 0 )
			bAttackZombies = bool.Parse(str);
		Zombie.LogForce("GameOption.bAttackZombies : " + bAttackZombies.ToString() );
		
		str = PasingContents(contents, "bTextureMemory");
		if( str.Length > 0 )
			bTextureMemory = bool.Parse(str);
		Zombie.LogForce("GameOption.bTextureMemory : " + bTextureMemory.ToString() );
		
		str = PasingContents(contents, "bBGMSound");
		if( str.Length > 0 )
			bBGMSound = bool.Parse(str);
		Zombie.LogForce("GameOption.bBGMSound : " + bBGMSound.ToString() );
		
		str = PasingContents(contents, "bEffectSound");
		if( str.Length > 0 )
			bEffectSound = bool.Parse(str);
		Zombie.LogForce("GameOption.bEffectSound : " + bEffectSound.ToString() );
		
		// Rewrites outdated or unversioned files with _nVersion and every current value, including
		// defaults for keys the old file lacked.
		if( _nVersion > nofileVersion)
			SaveToFile();
	}
	
	/// <summary>
	/// Builds the whole file in memory, then File.WriteAllText replaces any existing content.
	/// </summary>
	public void SaveToFile()
	{
		Zombie.Log("GameOption.SaveToFile");
		
		string filepath = Application.persistentDataPath + "/" + strFilename;
 		if( !File.Exists(filepath) )
			File.Delete(filepath);
		
		string contents = string.Empty;

		// The version line comes first, although the reader finds keys at any position.
		AddOptionToString( ref contents, "nVersion", _nVersion.ToString() );
			
		//-- Setting 부분
		contents += "\r\n[Setting]\r\n";
		//game start lobby
		AddOptionToString( ref contents, "bNoIntro", bNoIntro.ToString() );
			

		// The bracketed headers only group lines for someone reading the file; PasingContents
		// never looks at them.
		contents += "\r\n[Option]\r\n";
		
		//치트관련
		contents += "\r\n[Cheat]\r\n";
		// Key order here does not affect loading, since each key is searched for by name.
		AddOptionToString(ref contents, "nTestID", nTestID.ToString() );
		AddOptionToString(ref contents, "bLogEnable", bLogEnable.ToString());
		AddOptionToString(ref contents, "bShowFPS", bShowFPS.ToString());
		AddOptionToString(ref contents, "bAdventureAllOpen", bAdventureAllOpen.ToString());
		AddOptionToString(ref contents, "bPhoenixSquad", bPhoenixSquad.ToString());
		AddOptionToString(ref contents, "nWaveForceLavel", nWaveForceLavel.ToString());
		AddOptionToString(ref contents, "nWaveZombieID", nWaveZombieID.ToString());
		AddOptionToString(ref contents, "bWaveNoTimeOut", bWaveNoTimeOut.ToString());
		AddOptionToString(ref contents, "bEnableParticle", bEnableParticle.ToString());
		AddOptionToString(ref contents, "bAttackSquads", bAttackSquads.ToString());
		AddOptionToString(ref contents, "bAttackZombies", bAttackZombies.ToString());
		AddOptionToString(ref contents, "bTextureMemory", bTextureMemory.ToString());
		AddOptionToString(ref contents, "bBGMSound", bBGMSound.ToString());
		AddOptionToString(ref contents, "bEffectSound", bEffectSound.ToString());		
		
		File.WriteAllText(filepath, contents);
	}
}
