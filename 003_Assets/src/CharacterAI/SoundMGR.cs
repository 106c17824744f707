/*
 * Plays looping background music through two AudioSource slots that take turns, and plays one-shot
 * effect clips only while GameOption's effect flag is on. Start wraps the two assigned sources in
 * AudioSourceInfo records, and PlayBGM and ClearbgmStorage then read and write their IsStop flags,
 * so they rely on Start having run first. The two toggle methods flip IsBGMSound or
 * GameOption.bEffectSound, and only the effect flag is saved to file.
 */
using UnityEngine;

public class SoundMGR: MonoSingleton<SoundMGR>
{
	public enum SOUNDTYPE
	{
		CLICK,
		MISSIONFAIL,
		MISSIONSUCCESS,
		RESULT,
		
		NUM,
	}

	public enum BUTTONSOUND
	{
		SOUND_ONE,
		SOUND_TWO,
		SOUND_THREE,

	}
	
	public AudioSourceInfo _bs1;
	public AudioSourceInfo _bs2;

	public AudioSource _bgmStorage1;
	public AudioSource _bgmStorage2;

	public AudioClip bgm_ReadyRoom;
	public AudioClip bgm_Nevada;
	public AudioClip bgm_GoldenBrige;
	public AudioClip bgm_LA;
	public AudioClip bgm_San;

	public AudioClip _Btn_Effect_1;
	public AudioClip _Btn_Effect_2;
	public AudioClip _Btn_Effect_3;

	public bool IsBGMSound = true;


	void Start ()
	{
		// The AudioListener on this object is what lets the world-position clips from
		// PlayClipAtPoint be heard.
		gameObject.AddComponent<AudioListener>();
		_bs1 = new AudioSourceInfo(1, true, 0, _bgmStorage1);
		_bs2 = new AudioSourceInfo(2, true, 0, _bgmStorage2);
		
	}

	public override void Init()
	{
		// Keeps this manager and its music sources alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Only 1 and 2 are handled; any other number does nothing.
	/// </summary>
	public void ClearbgmStorage(int storagenum)
	{
		if( storagenum == 1 )
		{
			_bs1.IsStop = true;
			_bs1.Volume = 0.0f;
			_bgmStorage1.Stop();
			_bgmStorage1.clip = null;
		}
		
		else if( storagenum == 2 )
		{
			_bs2.IsStop = true;
			_bs2.Volume = 0.0f;
			_bgmStorage2.Stop();
			_bgmStorage2.clip = null;
		}
	}



	public void PlayEFM(string path, Vector3 position, float volume)
	{
		if( MonoSingleton<GameOption>.instance.bEffectSound )
		{
			// The clip is loaded from Resources again on every call.
			AudioClip obj = Resources.Load(path) as AudioClip;
			
			AudioSource.PlayClipAtPoint(obj, position, volume);
		}
	}

	public void PlayEFM(AudioClip sound, Vector3 position, float volume = 1)
	{
		if( MonoSingleton<GameOption>.instance.bEffectSound )
		{
			if( sound )
			{
				AudioSource.PlayClipAtPoint(sound, position, volume);
			}
		}
	}
	
	public void PlayButtonEFM(AudioClip sound, float volume = 1)
	{
		if( MonoSingleton<GameOption>.instance.bEffectSound )
		{
			if( sound )
			{
				AudioSource.PlayClipAtPoint(sound, Vector3.zero, volume);
			}
		}
	}
	

	
	/// <summary>
	/// A free slot takes the new clip while the other slot is flagged stopped, though its
	/// AudioSource is not stopped here. If both slots are stopped, ReadyRoom goes to slot 1. A
	/// later call with Nevada goes to slot 2, and a repeat of Nevada then returns early. If neither
	/// slot is flagged stopped, the call does nothing.
	/// </summary>
	public void PlayBGM(AudioClip audioclip)
	{
		if(IsBGMSound)
		{

			if(_bs1.IsStop == true)
			{
				if(_bs2.bgmSource.clip == audioclip)
				{
					return;
				}
				
				if(_bs2.IsStop == false)
				{
					_bs2.IsStop = true;
				}
	
				_bs1.bgmSource.clip = audioclip;
				_bs1.IsStop = false;

				if(!_bs1.bgmSource.isPlaying)
				{
					_bs1.bgmSource.Play();
					_bs1.bgmSource.loop = true;
				}
	
	
			}
	
			else if(_bs2.IsStop == true)
			{
				
				if(_bs1.bgmSource.clip == audioclip)
				{
					return;
				}
				
				if(_bs1.IsStop == false)
				{
					_bs1.IsStop = true;
				}
				
				_bs2.bgmSource.clip = audioclip;
				_bs2.IsStop = false;
				
				if(!_bs2.bgmSource.isPlaying)
				{
					_bs2.bgmSource.Play();
					_bs2.bgmSource.loop = true;
				}
	
				
			}
		}
		
	}

	public void OnBGMSound()
	{
		if(IsBGMSound)
		{
			IsBGMSound = false;
			ClearbgmStorage(1);
			ClearbgmStorage(2);
		}
		
		else
		{
			IsBGMSound = true;
			
			// After both slots are cleared, slot 1 takes the ready-room clip.
			PlayBGM( MonoSingleton<SoundMGR>.instance.bgm_ReadyRoom );
		}
	}

	public void OnEffectSound()
	{
		if( MonoSingleton<GameOption>.instance.bEffectSound )
		{
			MonoSingleton<GameOption>.instance.bEffectSound = false;
		}
		else
		{
			MonoSingleton<GameOption>.instance.bEffectSound = true;
		}
		MonoSingleton<GameOption>.instance.SaveToFile();
	}

	public void playSound(SOUNDTYPE type)
	{
		string temp = string.Empty;

		switch(type)
		{
		case SOUNDTYPE.CLICK:
			temp = "Sound/u_click_b_ver2";
			break;

		case SOUNDTYPE.MISSIONFAIL:
			temp = "Sound/Missionfinish";
			break;

		case SOUNDTYPE.MISSIONSUCCESS:
			temp = "Sound/u_mission_success";
			break;
			
		case SOUNDTYPE.RESULT:
			temp = "Sound/Result";
			break;
		}


		// NUM, or any type without a case, leaves the path empty, so no sound plays.
		if( temp.Length == 0 )
		{
			return;
		}


		if( MonoSingleton<GameOption>.instance.bEffectSound )
		{
			PlayEFM(temp,Vector3.zero,1);
		}
	}

}
