using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;

public class PatchScene : MonoBehaviour
{
	[DllImport("wininet.dll")]
	private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
	
	public static bool IsConnectedToInternet()
	{
		int desc;
		bool isTrue = InternetGetConnectedState(out desc, 0); 
		return isTrue;
	}

	//저장소 관련
	private Dictionary<string, string> hashtable;
	private Dictionary<string, string> patchedhashtable;
	private Dictionary<string, string> _NewPatchTable;
	private List<string> KeyList;
	
	private string HashFileName = "HashTable.bytes";
	private string NewHashFileName = "NewHashTable.bytes";

	// FTP 서버 관련
	private string FTP_URL_Map = "ftp://203.0.113.10/patch/MapScene/";
	private string FTP_URL_DBTable = "ftp://203.0.113.10/patch/DBTable/";
	private string FTP_URL_HashList = "ftp://203.0.113.10/patch/HashList/";
	private string FTP_ID = "FTP_USER";
	private string FTP_PW = "FTP_PASSWORD";
	
	public GameObject LoadingBar;
	public UILabel patchWork;	//패치작업 구성
	private int progressingCnt;	//현재까지 체크 혹은 다운로드 한 파일 수
	private int totalprogressingCnt;	//다운로드해야할 파일 전체 개수

	// Use this for initialization
	void Start ()
	{
		//인터넷체크
		if(Application.platform == RuntimePlatform.Android)
		{
			//네트워크체크
			if(System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() == false)
			{
				NoticePopup.instance.NoticeBtnExit = "Not Connected to internet";
			}
		}
		else
		{
			//인터넷체크
			if(IsConnectedToInternet() == false)
			{
				NoticePopup.instance.NoticeBtnExit = "Not Connected to internet";
			}
		}


		//컴플릿처리
		Complete();
	}

	private IEnumerator RunWarnningPopUp()
	{
		//패치알림창
		NoticePopup.instance.NoticeBtnPatch = "패치를 시작합니다. WIFI를 사용하지 않을 시 요금이 부과될 수 있습니다.";
		
		//패치알림창 부모 자식관계
		temp_tras = GameObject.Find("NoticeUI(Clone)").transform;
		temp_tras.parent = transform;
		
		//부모 자식관계를 갱신하는데 시간이 좀 걸림
		//그래서 기다렸다가 처리해야함 2014-12-05
		yield return new WaitForSeconds(.1f);
		
		//이후 위치와 사이즈를 지정
		temp_tras.localPosition = Vector3.zero;
		temp_tras.localScale = Vector3.one;
	}

	public void StartSystemPatch()
	{
		//로딩 바 초기화
		this.LoadingBar.GetComponent<UISprite>().fillAmount = 0;
		
		//패치 시스템 시작 : 묶음 패치
		StartCoroutine(PatchfileInGroup());
	}
	
	private void Complete()
	{
		MonoSingleton<NordeRenProtocol>.instance.SendGameTextInfo(1, "OnCompleteGameText");
	}
	
	////////////////////////////////// 버젼체크
	private void OnCompleteGameText()
	{
		if(MonoSingleton<NordeRenProtocol>.instance.IsFirstLogin == true)
		{
			MonoSingleton<NordeRenProtocol>.instance.SendPointShop(0);
			Application.LoadLevel("admin");
			return;
		}
		
		//현재 버젼에 대한 정보를 요청하여, 해당 버젼을 TITLE 화면에 보여줌
		MonoSingleton<NordeRenProtocol>.instance.SendUserInfo();
	}
	
	//////////////////////////////////////// 유저 정보 획득
	private void OnRecvUserInfo()
	{
		MonoSingleton<NordeRenProtocol>.instance.SendUserDataInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendPointShopInfo();
		
		MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserItemInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserMissionInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserAchievementInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserAchievementRewardInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserSlotInfo();
		
		MonoSingleton<NordeRenProtocol>.instance.SendUserHeartTimeInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserMissionTimeInfo();
		
		MonoSingleton<NordeRenProtocol>.instance.SendUserMissionTileInfo();
		MonoSingleton<NordeRenProtocol>.instance.SendUserDispatchInfo();
	}
	
	private void OnRecvUserMoney()
	{
		
	}
	
	private void OnRecvUserEnergy()
	{
		
	}
	
	private void OnRecvCharacterALL()
	{
	}
	
	private void OnRecvSlotInfo()
	{
		if(MonoSingleton<GameOption>.instance.bNoIntro == true)
		{
			LoadingScene.instance.nextScene = "_lobby";
		}
		else
		{
			LoadingScene.instance.nextScene = "cartoon_intro";
		}
		LoadingScene.instance.run(false);
	}
	
	private void OnRecvItemALL()
	{
		
	}

	private void OnRecvPlayData()
	{
		
	}
	
	private void OnAchievementInfo()
	{
		
	}

	// ***************************** 폴더별 패치 기능 *******************************//
	private void StartFilePatch()
	{
		//모든 파일에 대해, 해시를 획득함
		LoadHashTable();
		StartCoroutine(Patchfile());
	}

	//기존에 저장된 해쉬테이블을 로드
	private void LoadHashTable()
	{
		if(hashtable == null)
		{
			hashtable = new Dictionary<string, string>();
		}
		else
		{
			hashtable.Clear();
		}
		
		//파일 저장 경로
		string directory = MonoSingleton<Zombie>.instance.PathForHashFile();
		string filepath = directory + HashFileName;
		
		FileInfo fileinfo = new FileInfo(filepath);
		if(fileinfo.Exists == true)
		{
			FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
			BinaryReader r = new BinaryReader(fs);
			//맵 카운트 획득
			int count = r.ReadInt32();
			
			for(int i = 0; i < count; i++)
			{
				string md5 = r.ReadString();
				string filename = r.ReadString();
				
				hashtable.Add(md5, filename);
			}
			
			r.Close();
			fs.Close();
		}
	}
	
	
	protected IEnumerator Patchfile()
	{
		//1. 기존에 체크한 해시와 최신 리스트의 해시가 같지 않으면, 파일 다운로드로 처리함
		//1-1. 일단, key가 다른 데이터가 몇개인 상황인지 체크
		foreach(string clienthash in hashtable.Keys)
		{
			if(MonoSingleton<Zombie>.instance.patchList.ContainsKey(clienthash) == false)
			{
				//없으면, 유지대상에서 빠진 파일이므로 삭제해줌
				DeleteDataFile(MonoSingleton<Zombie>.instance.PathForPatchFile() + hashtable[clienthash] + ".unity3d");
			}
			
			SetLoadingGageBar();
			patchWork.text = "data checking...";
			yield return null;
		}

		//1-2. 서버의 정보를 리스트로 취함
		foreach(string serverhash in MonoSingleton<Zombie>.instance.patchList.Keys)
		{
			if(KeyList == null)
			{
				KeyList = new List<string>();
			}
			KeyList.Add(serverhash);
		}
		
		//1-3. 클라이언트에 저장된 파일 목록과 비교하며 다운로드 실행
		for(int i = 0; i < KeyList.Count; i++)
		{
			//Key는 hash, Value는 filename임
			if(hashtable.ContainsKey(KeyList[i]) == false)
			{
				//이 부분에서 다운로드
				FileDownlaod(MonoSingleton<Zombie>.instance.patchList[KeyList[i]].fileName, MonoSingleton<Zombie>.instance.patchList[KeyList[i]].fileUrl);

				//패치 작업 후, HashTable의 갱신이 필요한 데이터 등록
				if(patchedhashtable == null)
				{
					patchedhashtable = new Dictionary<string, string>();
				}
				patchedhashtable.Add(KeyList[i], MonoSingleton<Zombie>.instance.patchList[KeyList[i]].fileName);
			}
			
			//이 부분으로 로딩바 처리
			progressingCnt++;
			SetLoadingGageBar();
			patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);
			yield return null;
		}
		LoadingBar.GetComponent<UISprite>().fillAmount = 1;
		patchWork.text = string.Format("downloading... ({0} / {1})", totalprogressingCnt, totalprogressingCnt);
		//2. 만약, HashTable이 갱신된 상황이라면, 해시 테이블은 갱신이 필요함
		if(patchedhashtable != null)
		{
			//바뀌지 않은 파일도 해시 테이블에 남김
			foreach(string serverhash in MonoSingleton<Zombie>.instance.patchList.Keys)
			{
				if(hashtable.ContainsKey(serverhash) == true)
				{
					patchedhashtable.Add(serverhash, hashtable[serverhash]);
				}
			}
			SaveHashTable();
		}
		ClearTable();
	}
	
	private void SetLoadingGageBar()
	{
		float CurrentRate;
		CurrentRate = progressingCnt / (float)totalprogressingCnt;
		LoadingBar.GetComponent<UISprite>().fillAmount = CurrentRate;
	}


	private void FileDownlaod(string filename, string fileurl)
	{
		//url을 통해, 파일을 다운로드
		WebClient request = new WebClient();
		request.Credentials = new NetworkCredential("FTP_USER_ALT", "FTP_PASSWORD");
		
		//파일 저장 경로
		string directory = MonoSingleton<Zombie>.instance.PathForPatchFile();
		string filepath = directory + filename + ".unity3d";
		
		CreateDirectory(directory);

		DeleteDataFile(filepath);
		
		request.DownloadFile(fileurl, filepath);
		do
		{
			Debug.Log("downloading...");
		}while(request.IsBusy);
		request.Dispose();
	}
	
	private void DeleteDataFile(string fileURL)
	{
		if(System.IO.File.Exists(fileURL) == true)
		{
			System.IO.File.Delete(fileURL);
		}
	}
	
	private void CreateDirectory(string directoryPath)
	{
		if(!System.IO.Directory.Exists(directoryPath))
		{
			System.IO.Directory.CreateDirectory(directoryPath);
		}
	}
	
	private void SaveHashTable()
	{
		//파일 저장 경로
		string directory = MonoSingleton<Zombie>.instance.PathForHashFile();
		if(!System.IO.Directory.Exists(directory))
		{
			System.IO.Directory.CreateDirectory(directory);
		}
		
		FileStream fs = new FileStream(directory + HashFileName, FileMode.Create, FileAccess.Write);
		BinaryWriter w = new BinaryWriter(fs);
		
		//리스트에 파일의 건수를 입력
		int count = patchedhashtable.Count;
		w.Write(count);
		
		foreach(KeyValuePair<string, string> kvp in patchedhashtable)
		{
			w.Write(kvp.Key);
			w.Write(kvp.Value);
		}
		
		w.Close();
		fs.Close();
	}
	
	private void ClearTable()
	{
		if(hashtable != null)
		{
			hashtable.Clear();
		}
		if(patchedhashtable != null)
		{
			patchedhashtable.Clear();
		}
	}
	
	private void ResetProgressingCnt()
	{
		//진행 카운팅을 제로로 해줌
		progressingCnt = 0;
	}

	// ***************************** 묶음 패치 기능 ******************************* //	
	private void StartFilePatchInGroup()
	{
		LoadHashTableInGroup();

		//새로운 리스트 다운로드
		LoadNewHashTableInGroup();

		//체크해야할게 있으면, 패치 리스트를 획득한 후, 패치 실행해야함
		if(CheckPatchList() == true)
		{
			//경고 팝업 텍스트 출력
			StartCoroutine(RunWarnningPopUp());
		}
		else
		{
			//업데이트 끝
			Complete();
		}
	}

	//패치 업데이트 리스트를 획득한다
	private void LoadNewHashTableInGroup()
	{
		if(_NewPatchTable == null)
		{
			_NewPatchTable = new Dictionary<string, string>();
		}
		else
		{
			_NewPatchTable.Clear();
		}
		
		//파일 저장 경로
		string directory = MonoSingleton<Zombie>.instance.PathForHashFile();
		string filepath = directory + NewHashFileName;
		
		FileInfo fileinfo = new FileInfo(filepath);
		if(fileinfo.Exists == true)
		{
			//기존의 파일이 있으면 삭제처리
			DeleteDataFile(filepath);
		}
		
		//파일 저장 경로
		if(!System.IO.Directory.Exists(directory))
		{
			System.IO.Directory.CreateDirectory(directory);
		}

		//download new list hashtable resources
		//resource는 FTP를 통해 획득해옴
		WebClient request = new WebClient();
		request.Credentials = new NetworkCredential(FTP_ID, FTP_PW);
		
		//파일 저장 경로
		string directory1 = MonoSingleton<Zombie>.instance.PathForHashFile();
		string filepath1 = directory1 + NewHashFileName;		
		request.DownloadFile(FTP_URL_HashList + NewHashFileName, filepath1);
		
		do
		{
			Debug.Log("downloading...");
		}while(request.IsBusy);
		request.Dispose();
		
		FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
		BinaryReader r = new BinaryReader(fs);
		//맵 카운트 획득
		int count = r.ReadInt32();
		
		//잔여 파일 개수를 카운팅
		totalprogressingCnt = count;
		
		for(int i = 0; i < count; i++)
		{
			string md5 = r.ReadString();
			string filename = r.ReadString();
			
			_NewPatchTable.Add(md5, filename);
		}

		int cnt = _NewPatchTable.Count;
		
		r.Close();
		fs.Close();
	}

	//로컬 저장소에서, 해쉬테이블을 가져온다
	private void LoadHashTableInGroup()
	{
		if(hashtable == null)
		{
			hashtable = new Dictionary<string, string>();
		}
		else
		{
			hashtable.Clear();
		}
		
		//파일 저장 경로
		string directory = MonoSingleton<Zombie>.instance.PathForHashFile();
		string filepath = directory + HashFileName;
		
		FileInfo fileinfo = new FileInfo(filepath);
		if(fileinfo.Exists == true)
		{
			FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
			BinaryReader r = new BinaryReader(fs);
			//맵 카운트 획득
			int count = r.ReadInt32();
			
			for(int i = 0; i < count; i++)
			{
				string md5 = r.ReadString();
				string filename = r.ReadString();
				
				hashtable.Add(md5, filename);
			}
			
			r.Close();
			fs.Close();
		}
		else
		{
			//해시 데이터가 없으면, 최초 실행으로 판단함
			_Isfirst = true;
			
			SetInitPatchList();
		}
	}
	
	//하나의 파일을 찾음
	private string FineDataFile(string filename)
	{
		string res_name = string.Empty;
		
		string directory = MonoSingleton<Zombie>.instance.PathForPatchFile();

		string realfilepath = directory + filename + ".unity3d";
		
		if(File.Exists(realfilepath) == true)
		{
			res_name = filename;
		}
		
		return res_name;
	}
	
	//패치 파일들을 다운로드함
	protected IEnumerator PatchfileInGroup()
	{
		ResetProgressingCnt();
		
		if(_Isfirst == true)
		{
			WebClient request = new WebClient();
			request.Credentials = new NetworkCredential(FTP_ID, FTP_PW);
			
			//파일 저장 경로
			string targetdir = MonoSingleton<Zombie>.instance.PathForPatchFile();
			
			for(int i = 0; i < _InitPatchList.Count; i++)
			{
				if(!System.IO.Directory.Exists(targetdir))
				{
					System.IO.Directory.CreateDirectory(targetdir);
				}

				string targetpath = targetdir + _InitPatchList[i] + ".unity3d";
				
				//코드에 의해. 파일 이름 결정
				request.DownloadFile(FTP_URL_Map + _InitPatchList[i] + ".unity3d", targetpath);

				do
				{
					Debug.Log("downloading...");
				}while(request.IsBusy);
				
				//여기서 hashtable을 저장해줌
				string temp_hash = ExtractHashData(targetpath);
				
				if(patchedhashtable == null)
				{
					patchedhashtable = new Dictionary<string, string>();
				}
				patchedhashtable.Add(temp_hash, _InitPatchList[i]);
				
				progressingCnt++;
				SetLoadingGageBar();
				patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);
				yield return null;
			}
			
			LoadingBar.GetComponent<UISprite>().fillAmount = 1;
			patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);

			//업데이트 종료후, 클라이언트는 HashTable 최신화 필요
			request.Dispose();
			if(patchedhashtable != null)
			{
				SaveHashTable();
			}
		}
		else
		{
			//1. 로컬 저장소에 패치되어 있는 파일의 hash를 리스트로 획득한 이후, 그걸 기준으로 최신 리스트와 비교함
			//1-1. 일단, key가 다른 데이터가 몇개인 상황인지 체크
			foreach(string hashdata in hashtable.Keys)
			{
				if(_NewPatchTable.ContainsKey(hashdata) == false)
				{
					//없으면, 유지대상에서 빠진 파일이므로 삭제해줌
					DeleteDataFile(MonoSingleton<Zombie>.instance.PathForPatchFile() + hashtable[hashdata] + ".unity3d");
				}
				
				SetLoadingGageBar();
				patchWork.text = "data checking...";
			}
			
			//2. 클라이언트에 저장된 파일 목록과 비교하며 다운로드 실행
			foreach(string newhashdata in _NewPatchTable.Keys)
			{
				//Key는 hash, Value는 filename임
				if(hashtable.ContainsKey(newhashdata) == false)
				{
					//이 부분에서 다운로드
					FileDownloadInGroup(_NewPatchTable[newhashdata]);

					//패치 작업 후, HashTable의 갱신이 필요한 데이터 등록
					if(patchedhashtable == null)
					{
						patchedhashtable = new Dictionary<string, string>();
					}
					patchedhashtable.Add(newhashdata, _NewPatchTable[newhashdata]);
				}
				
				//이 부분으로 로딩바 처리
				progressingCnt++;
				SetLoadingGageBar();
				patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);
				yield return new WaitForSeconds(0.001f);
			}
			LoadingBar.GetComponent<UISprite>().fillAmount = 1;
			patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);

			//패치 작업 후, HashTable의 갱신이 필요한 데이터 등록
			if(patchedhashtable != null)
			{
				//바뀌지 않은 파일도 해시 테이블에 남김
				foreach(string newhashdata in _NewPatchTable.Keys)
				{
					if(hashtable.ContainsKey(newhashdata) == true)
					{
						patchedhashtable.Add(newhashdata, hashtable[newhashdata]);
					}
				}
				SaveHashTable();
			}
		}
		ClearTable();
		
		//업데이트 끝
		Complete();
	}
	
	private string ExtractHashData(string DataPath)
	{
		StreamReader f = new StreamReader(DataPath);
		MD5 md = new MD5CryptoServiceProvider();
		byte[] md5byte = md.ComputeHash(f.BaseStream);
		string MD5Value = System.String.Empty;

		for(int i = 0; i < md5byte.Length; i++)
		{
			MD5Value += System.Convert.ToString(md5byte[i], 16).PadLeft(2, '0');
		}
		string data = MD5Value.PadLeft(32, '0');

		return data;
	}
	
	private List<string> _InitPatchList;
	private bool _Isfirst;

	private void SetInitPatchList()
	{
		///최초 실행인 경우
		//리스트 설정
		_InitPatchList = new List<string>();
		
		//여기서 훑어서 폴더에 존재하는 파일 이름만 뽑아옴
		FtpWebRequest Request = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create(FTP_URL_Map);
		
		Request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
		Request.Credentials = new System.Net.NetworkCredential(FTP_ID, FTP_PW);
		
		FtpWebResponse Response = (FtpWebResponse)Request.GetResponse();
		Stream ResponseStream = Response.GetResponseStream();
		
		StreamReader Reader = new StreamReader(ResponseStream);
		
		//string를 임시로 처리
		string temp_str = Reader.ReadLine();
		
		//기존 패치 처리 중, 예외인 파일 명칭
		char[] prefname = {'.'};
		char[] lastchar = {' '};
		while(!string.IsNullOrEmpty(temp_str)) 
		{
			string [] sd= temp_str.Split(prefname);
			temp_str = sd[0];
			
			string [] sr = temp_str.Split(lastchar);
			temp_str = sr[sr.Length-1];
			//해시 리스트 파일은 제외시켜줌
			if(temp_str != "NewHashTable")
			{
				_InitPatchList.Add(temp_str);
			}
			
			temp_str = Reader.ReadLine();
		}
		Reader.Close();

		//잔여 파일 개수를 카운팅
		totalprogressingCnt = _InitPatchList.Count;
	}

	private void FileDownloadAllInGroup()
	{
		//하나의 request로, 리스트 처리
		//부하는, size보다는 파일별 갯수에 더 치중되어서 나타나는 듯
		WebClient request = new WebClient();
		request.Credentials = new NetworkCredential(FTP_ID, FTP_PW);
		
		//파일 저장 경로
		string targetdir = MonoSingleton<Zombie>.instance.PathForPatchFile();
		
		for(int i = 0; i < _InitPatchList.Count; i++)
		{
			string targetpath = targetdir + _InitPatchList[i] + ".unity3d";
			
			//코드에 의해. 파일 이름 결정
			request.DownloadFile(FTP_URL_Map + _InitPatchList[i] + ".unity3d", targetpath);

			do
			{
				Debug.Log("downloading...");
			}while(request.IsBusy);
			
			//여기서 hashtable을 저장해줌
			string temp_hash = ExtractHashData(targetpath);
			
			if(patchedhashtable == null)
			{
				patchedhashtable = new Dictionary<string, string>();
			}
			patchedhashtable.Add(temp_hash, _InitPatchList[i]);
			
			progressingCnt++;
			SetLoadingGageBar();
			patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);
		}
		
		
		LoadingBar.GetComponent<UISprite>().fillAmount = 1;
		patchWork.text = string.Format("downloading... ({0} / {1})", progressingCnt, totalprogressingCnt);

		request.Dispose();
	}
	
	private void FileDownloadInGroup(string filename)
	{
		//하나의 request로, 리스트 처리
		//부하는, size보다는 파일별 갯수에 더 치중되어서 나타나는 듯
		WebClient request = new WebClient();
		request.Credentials = new NetworkCredential(FTP_ID, FTP_PW);
		
		//파일 저장 경로
		string targetdir = MonoSingleton<Zombie>.instance.PathForPatchFile();
		string targetpath = targetdir + filename + ".unity3d";
		
		//코드에 의해. 파일 이름 결정
		request.DownloadFile(FTP_URL_Map + filename + ".unity3d", targetpath);
		
		do
		{
			Debug.Log("downloading...");
		}while(request.IsBusy);
		
		
		request.Dispose();
	}

	//체크해야할게 있는지 검증
	private bool CheckPatchList()
	{
		if(_Isfirst == true)
		{
			return true;
		}
		
		foreach(string hashdata in hashtable.Keys)
		{
			if(_NewPatchTable.ContainsKey(hashdata) == false)
			{
				return true;
			}
		}
		
		foreach(string newhashdata in _NewPatchTable.Keys)
		{
			if(hashtable.ContainsKey(newhashdata) == false)
			{
				return true;
			}
		}
		return false;
	}
	
	private bool GeneratorHashTable()
	{
		Dictionary<string, string> tabletemp = new Dictionary<string, string>();

		string directory = MonoSingleton<Zombie>.instance.PathForPatchFile();
		if(System.IO.Directory.Exists(directory))
		{
			DirectoryInfo dirinfo = new DirectoryInfo(directory);
			FileInfo[] fileset = dirinfo.GetFiles();
			
			
			for(int i = 0; i < fileset.Length; i++)
			{
				string origName = fileset[i].Name;
				char[] prefname = {'.'};
				string [] sd= origName.Split(prefname);
				if(sd != null)
				{
					//meta 파일은 패치 대상에서 제외
					string lastName = sd[sd.Length-1];
					if(lastName == "meta")
					{
						continue;
					}
				}
				
				StreamReader f =new StreamReader(directory + origName);
				MD5 md = new MD5CryptoServiceProvider();
				byte[] md5byte = md.ComputeHash(f.BaseStream);
				string MD5Value = System.String.Empty;
				
				for(int j = 0; j < md5byte.Length; j++)
				{
					MD5Value += System.Convert.ToString(md5byte[j], 16).PadLeft(2, '0');
				}
				string data = MD5Value.PadLeft(32, '0');
				
				tabletemp.Add(data, origName);
			}
			
			//파일 저장 경로
			string hashdirectory = MonoSingleton<Zombie>.instance.PathForHashFile();
			string filepath = HashFileName;
			if(!System.IO.Directory.Exists(hashdirectory))
			{
				System.IO.Directory.CreateDirectory(hashdirectory);
			}
			
			if(System.IO.File.Exists(hashdirectory + filepath))
			{
				System.IO.File.Delete(hashdirectory + filepath);
			}
			
			FileStream fs = new FileStream(hashdirectory + filepath, FileMode.Create, FileAccess.Write);
			BinaryWriter w = new BinaryWriter(fs);
			
			//리스트에 파일의 건수를 입력
			int count = tabletemp.Count;
			w.Write(count);
			
			foreach(KeyValuePair<string, string> kvp in tabletemp)
			{
				w.Write(kvp.Key);
				w.Write(kvp.Value);
			}
			
			w.Close();
			fs.Close();
			
			return true;
		}
		
		return false;
	}
	
	private Transform temp_tras;
}
