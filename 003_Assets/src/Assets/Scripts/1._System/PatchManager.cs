/*
 * Keeps a saved table of MD5 hashes, one per asset bundle name, and copies a bundle into the patch
 * directory when its hash is new or has changed. On Start the table is read from hashtable.bytes,
 * one bundle file is hashed and checked against it, and the table is written back. The save has to
 * come last so that a hash changed during patching is kept for the next run. The table file and
 * the copied bundles both sit in the parent directory of the app's data path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;


public class PatchManager : MonoSingleton<PatchManager>
{
	
	/// <summary>
	/// Maps a bundle name to a 32-character lower-case hex MD5 string; LoadHashtable creates or
	/// clears it, so it must run before any lookup.
	/// </summary>
	public Dictionary<string, string> hashtable;
	
	void Start()
	{
		LoadHashtable();
		
		
		StartPatchAssetbundle();
		
		
		SaveHashtable();
	}
	
	public override void Init()
	{
		// Keeps this object alive when a new scene loads.
		DontDestroyOnLoad(gameObject);		
	}
	
	void StartPatchAssetbundle()
	{	
		string Filepath = Path.Combine(Application.dataPath, "Nevada-1.unity3d");
		// The hash is taken from the bundle file under Application.dataPath; the copy source used
		// by FileDownLoad is a different location.
		string offerdata = ExtractHashData(Filepath);
		
		string DataPath = "Nevada-1";
		LoadAssetbundle(DataPath,offerdata);
	}
	
	void LoadAssetbundle(string keyname, string hashdata)
	{
		// There are three outcomes: the same hash does nothing, a different hash copies the file
		// and overwrites the entry, and an unknown name copies the file and adds an entry. The
		// copy runs before the table changes, so if File.Copy throws, the table stays as it was.
		if(hashtable.ContainsKey(keyname) == true){//if bundle file is exist in hashtable
			if(hashtable[keyname] != hashdata){
				FileDownLoad(keyname);
				hashtable[keyname] = hashdata; //update hashtable 
			}else{
				return;
			}
		}else{//if bundle file is not exist.
			FileDownLoad(keyname);
			hashtable.Add(keyname,hashdata);//add hashtable
		}
	}
	
	
	string ExtractHashData(string DataPath)
	{
		
		StreamReader sr = new StreamReader(DataPath);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] md5_hash = md5.ComputeHash(sr.BaseStream);
		
		string sum = string.Empty;
		// Each byte becomes two hex digits (for example, byte 10 gives "a", padded to "0a"), so
		// the 16 MD5 bytes make 32 characters.
		for(var i = 0;i < md5_hash.Length; i++)
		{
			sum += System.Convert.ToString(md5_hash[i],16).PadLeft(2, '0');
		}
		string hashdata = sum.PadLeft(32, '0');
		
		return hashdata;
	}
	
	
	void LoadHashtable()
	{
		if( hashtable == null) {
			hashtable = new Dictionary<string, string>();
		} else {
			hashtable.Clear();			
		}
		
		string HashtablePath = pathForDocumentsFile("hashtable.bytes");
		if(!File.Exists(HashtablePath))//no saved hashtable yet, start empty
		{
			return;
		}
		FileStream ReadStream = new FileStream(HashtablePath,FileMode.Open,FileAccess.Read);
		BinaryReader binaryReader = new BinaryReader(ReadStream);
		// The layout matches SaveHashtable: an Int32 entry count, then each key and value as
		// length-prefixed strings.
		int count = binaryReader.ReadInt32();//Read Hashtable count
		for(var i = 0; i < count; i++)
		{
			string s1 = binaryReader.ReadString();//Read Keyname
			string s2 = binaryReader.ReadString();//Read data
			hashtable.Add(s1,s2);//Adding the contents of the file to the hashtable
		}
		binaryReader.Close();
		ReadStream.Close();
	}
	
	void SaveHashtable()
	{
		string dataPath = pathForDocumentsFile("hashtable.bytes");
		// FileMode.Create replaces any earlier file, so the saved table holds exactly the current
		// entries.
		FileStream WriteStream = new FileStream(dataPath,FileMode.Create,FileAccess.Write);
		BinaryWriter binaryWriter = new BinaryWriter(WriteStream);
	
		int count = hashtable.Count;
		binaryWriter.Write(count);
		foreach(KeyValuePair<string, string> dataSet in hashtable)
		{
			binaryWriter.Write(dataSet.Key);
			binaryWriter.Write(dataSet.Value);
		}
		
		binaryWriter.Close();
		WriteStream.Close();
	}
	
	
	/////////////////////////////////
	public string pathForDocumentsFile(string filename){
		
		if (Application.platform == RuntimePlatform.Android) {
			
			string path = Application.persistentDataPath;
			// Drops the last path segment; for example, "/x/Game_Data" becomes "/x", which gives
			// "/x/hashtable.bytes".
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
		
		string _path = Application.dataPath;
		_path = _path.Substring(0, _path.LastIndexOf('/'));
		return Path.Combine(_path, filename);
	}
	////////////////////////////////
	public string pathForPatchFile(){
		
		if (Application.platform == RuntimePlatform.Android) {
			
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return path;			
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			string _path = Application.dataPath;
			_path = _path.Substring(0, _path.LastIndexOf('/'));
			return _path;
		}
		
		// On every platform other than Android the result is the parent directory of
		// Application.dataPath.
		string __path = Application.dataPath;
		__path = __path.Substring(0, __path.LastIndexOf('/'));
		return __path;
	}
	
	public void FileDownLoad(string temp_filename)
	{
		string filename = temp_filename;
		
		string updatepath = "F:/";
		
		string patch = pathForPatchFile();
		
		string jarPath = Path.Combine(updatepath,filename + ".unity3d");
		// The copy is stored under the bare bundle name, without the .unity3d extension the source
		// file has.
		string outPath = Path.Combine(patch,filename);
		
		if(!Directory.Exists(patch))//if directory is not exist, create the directory
		{
			Directory.CreateDirectory(patch);
		}
		// Overwrite is on, so a changed bundle replaces the earlier copy.
		File.Copy(jarPath,outPath,true);
		
	}
}
