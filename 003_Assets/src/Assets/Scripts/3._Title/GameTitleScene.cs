using UnityEngine;

// 타이틀: 카카오 로그인 -> 게임 서버 정보 -> 로그인 -> 패치 씬
public class GameTitleScene : MonoBehaviour
{
	public GameObject _KakaoLoginBtn;		// 카카오 인증이 안 되어 있을 때 보이는 로그인 버튼

	string _userID = string.Empty;
	bool _bLogin = false;

	void Start()
	{
		_KakaoLoginBtn.SetActive(false);

		MonoSingleton<KakaoManager>.instance.SendMessage("KakaoLoginStart");
	}

	// 카카오 인증 완료 (KakaoManager)
	void LoginNordeRen()
	{
		if (_bLogin)
			return;
		_bLogin = true;
		_KakaoLoginBtn.SetActive(false);

		_userID = KakaoNativeExtension.Instance.userId;

		MonoSingleton<NordeRenProtocol>.instance.StartGameServer(1);
		MonoSingleton<NordeRenProtocol>.instance.SendGameInfo();
	}

	void OnRecvGameServerInfo()
	{
		MonoSingleton<NordeRenProtocol>.instance.SendLogin(_userID);
	}

	void OnRecvLogin()
	{
		Application.LoadLevel("PatchScene");
	}
}
