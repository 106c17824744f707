using UnityEngine;

// BGM (FMOD 이벤트 경로로 부른다): 지금 도는 BGM 하나, 켜고 끄기는 GameOption.bBGMSound
public class FMOD_Manager : MonoSingleton<FMOD_Manager>
{
	// 도는 BGM 하나 (FindPlayingBGMEngine 이 주는 손잡이)
	public class BGMEngine
	{
		public string path;
		public float rpm;
	}

	private BGMEngine _playing;
	private string _lastPath;

	public void playBGM_Path_Find(string path)
	{
		_lastPath = path;
		if (!MonoSingleton<GameOption>.instance.bBGMSound) return;
		if (_playing != null && _playing.path == path) return;
		StopBGM(_playing);
		_playing = new BGMEngine { path = path };
	}

	public BGMEngine FindPlayingBGMEngine()
	{
		return _playing;
	}

	public void StopBGM(BGMEngine engine)
	{
		if (engine != null && engine == _playing) _playing = null;
	}

	// 결과 연출의 BGM 빠르기 (0 보통, 2, 4)
	public void ChangeRPM(BGMEngine engine, float rpm)
	{
		if (engine != null) engine.rpm = rpm;
	}

	public void OnBGMSound()
	{
		GameOption option = MonoSingleton<GameOption>.instance;
		option.bBGMSound = !option.bBGMSound;
		option.SaveToFile();
		if (!option.bBGMSound) StopBGM(_playing);
		else if (_lastPath != null) playBGM_Path_Find(_lastPath);
	}
}
