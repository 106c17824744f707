using UnityEngine;

// 씬 전환: nextScene 을 정하고 run 으로 불러온다
public class LoadingScene : MonoSingleton<LoadingScene>
{
	public string nextScene = string.Empty;

	// 호출하는 쪽은 모두 false (바로 전환)
	public void run(bool bWait = false)
	{
		if (nextScene == string.Empty)
			return;

		Debug.Log("LoadingScene: " + nextScene);
		Application.LoadLevel(nextScene);
	}
}
