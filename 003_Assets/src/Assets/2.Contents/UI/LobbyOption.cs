/*
 * Drives the lobby options panel: each toggle handler changes one setting on a singleton and then
 * runs its matching confirm method, which redraws the button sprites or label from that setting's
 * current value. Start runs every confirm method once, so the panel shows the stored state when it
 * first appears. Sound toggles call FMOD_Manager.OnBGMSound and SoundMGR.OnEffectSound, and the
 * redraw reads GameOption's flags afterwards. Quality lives on the Zombie singleton and its
 * confirm step also applies the Unity quality level. The intro flag lives on GameOption and is
 * written to file after each toggle.
 */
using UnityEngine;

public class LobbyOptionUI : MonoBehaviour {

  public GameObject _btnBGMSound;
  public GameObject _btnEffectSound;
  public GameObject _btnSetQuality;

  public UILabel    _Intro_Lbl;

  private bool _IsHighQuality = true;

  // Use this for initialization
  void Start ()
  {	
    // Syncs every widget to the current settings before any click arrives.
    confirmBGM();
    confirmEffect();
    confirmQuality();
    confirmIntro();
  }
  
  private void OnBGM()
  {
    // confirmBGM runs after the manager call, so it reads GameOption.bBGMSound as it stands after
    // the toggle.
    MonoSingleton<FMOD_Manager>.instance.OnBGMSound();
    confirmBGM();
  }

  private void OnEffect()
  {
    MonoSingleton<SoundMGR>.instance.OnEffectSound();
    confirmEffect();
  }
  
  private void SetQuality()
  {
    // Flips the flag on Zombie; confirmQuality then both redraws the button and applies the
    // quality level, so the two change together.
    if(MonoSingleton<Zombie>.instance._IsHighQuality)
    {
      MonoSingleton<Zombie>.instance._IsHighQuality = false;
    }
    else
    {
      MonoSingleton<Zombie>.instance._IsHighQuality = true;
    }
    
    confirmQuality();
  }

  private void confirmIntro()
  {
    if(MonoSingleton<GameOption>.instance.bNoIntro)
    { 
      _Intro_Lbl.text = "INTRO OFF";
    }
    else
    {
      _Intro_Lbl.text = "INTRO ON";
    }
  }
  
  private void confirmQuality()
  {
    
    // High selects quality level index 0 and low selects index 3 in the project's quality list.
    // Normal and hover share the _nor sprite, so only the pressed state looks different.
    if(MonoSingleton<Zombie>.instance._IsHighQuality)
    {
      _btnSetQuality.GetComponent<UIImageButton>().normalSprite = "high_btn_nor";
      _btnSetQuality.GetComponent<UIImageButton>().hoverSprite = "high_btn_nor";
      _btnSetQuality.GetComponent<UIImageButton>().pressedSprite = "high_btn_sel";
      
      QualitySettings.SetQualityLevel(0);
    }
    else
    {
      _btnSetQuality.GetComponent<UIImageButton>().normalSprite = "low_btn_nor";
      _btnSetQuality.GetComponent<UIImageButton>().hoverSprite = "low_btn_nor";
      _btnSetQuality.GetComponent<UIImageButton>().pressedSprite = "low_btn_sel";
      
      QualitySettings.SetQualityLevel(3);
    }
  }

  private void confirmBGM()
  {
    // Same sprite pattern as the quality button, driven by GameOption.bBGMSound: on or off art
    // with a _sel sprite for pressed.
    if(MonoSingleton<GameOption>.instance.bBGMSound)
    {
      _btnBGMSound.GetComponent<UIImageButton>().normalSprite = "on_btn_nor";
      _btnBGMSound.GetComponent<UIImageButton>().hoverSprite = "on_btn_nor";
      _btnBGMSound.GetComponent<UIImageButton>().pressedSprite = "on_btn_sel";
    }
    else
    {
      _btnBGMSound.GetComponent<UIImageButton>().normalSprite = "off_btn_nor";
      _btnBGMSound.GetComponent<UIImageButton>().hoverSprite = "off_btn_nor";
      _btnBGMSound.GetComponent<UIImageButton>().pressedSprite = "off_btn_sel";
    }
  }

  private void confirmEffect()
  {
    if(MonoSingleton<GameOption>.instance.bEffectSound)
    {
      _btnEffectSound.GetComponent<UIImageButton>().normalSprite = "on_btn_nor";
      _btnEffectSound.GetComponent<UIImageButton>().hoverSprite = "on_btn_nor";
      _btnEffectSound.GetComponent<UIImageButton>().pressedSprite = "on_btn_sel";
    }
    else
    {
      _btnEffectSound.GetComponent<UIImageButton>().normalSprite = "off_btn_nor";
      _btnEffectSound.GetComponent<UIImageButton>().hoverSprite = "off_btn_nor";
      _btnEffectSound.GetComponent<UIImageButton>().pressedSprite = "off_btn_sel";
    }
  }
  
  private void SetIntroReplay()
  {
    // Sets the label directly instead of calling confirmIntro, then writes GameOption to file so
    // the new flag is stored.
    if(MonoSingleton<GameOption>.instance.bNoIntro)
    {
      MonoSingleton<GameOption>.instance.bNoIntro = false;

      _Intro_Lbl.text = "INTRO ON";
    }
    else
    {
      MonoSingleton<GameOption>.instance.bNoIntro = true;
      
      _Intro_Lbl.text = "INTRO OFF";
    }
    
    MonoSingleton<GameOption>.instance.SaveToFile();
  }
}
