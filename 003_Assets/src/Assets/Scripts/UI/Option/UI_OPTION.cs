/*
 * Drives an option panel with three sections (audio, gameplay, SNS), showing only one at a time.
 * Labels on its buttons show ON/OFF states read from the GameOption singleton. Start opens the
 * audio section and syncs the BGM and SFX labels. The toggle methods hand the actual switch to a
 * sound manager, then re-read GameOption to refresh the label. The SNS section copies login and
 * nickname data from UserDataMgr each time it opens.
 */
using UnityEngine;

public class UI_OPTION : MonoBehaviour {
    public GameObject AudioOption;
    public GameObject Btn_BGM;
    public GameObject Btn_SFX;
    public GameObject Btn_ALERT;

    public GameObject GameplayOption;
    public GameObject Btn_GRAPHIC;

    public GameObject SNSOption;
    public UILabel _LoginID;
    public UILabel _OrigindID;
    public UILabel _NickName;

    void Start()
    {
        OpenOptionBtn(OPTIONTYPE.AUDIO);
        confirmBGM();
        confirmEffect();
    }

    void OnEnable()
    {
    }
    


    public enum OPTIONTYPE
    {
        AUDIO,	
        GAMEPLAY,
        SNS
    };

    void CloseAllBtn()
    {
        AudioOption.SetActive(false);
        GameplayOption.SetActive(false);
        SNSOption.SetActive(false);
    }

    public void OpenAudioOption()
    {
        OpenOptionBtn(OPTIONTYPE.AUDIO);
    }

    public void OpenGamePlayOption()
    {
        OpenOptionBtn(OPTIONTYPE.GAMEPLAY);
    }

    public void OpenSNSOption()
    {
        OpenOptionBtn(OPTIONTYPE.SNS);
    }

    void OpenOptionBtn(OPTIONTYPE type)
    {
        // Hiding all sections first keeps at most one visible; a value outside the three cases
        // would leave every section hidden.
        CloseAllBtn();
        switch (type)
        {
            case OPTIONTYPE.AUDIO:
                AudioOption.SetActive(true);
                break;            
            case OPTIONTYPE.GAMEPLAY:
                GameplayOption.SetActive(true);
                break;
            case OPTIONTYPE.SNS:
                SNSOption.SetActive(true);
                // User info is read again on every opening, so the labels match the current
                // userInfo rather than a cached copy.
                SetUserInfo();
                break;
        }
    }

    public void OnBGM()
    {
        MonoSingleton<FMOD_Manager>.instance.OnBGMSound();
        // The label follows bBGMSound, so it only changes if OnBGMSound has already flipped that
        // flag.
        confirmBGM();
    }

    private void confirmBGM()
    {
        if (MonoSingleton<GameOption>.instance.bBGMSound)
        {            
            // Needs a child named "Label" carrying a UILabel; if FindChild finds none, this line
            // throws.
            Btn_BGM.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "ON";
        }
        else
        {            
            Btn_BGM.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "OFF";
        }
    }

    public void OnEffect()
    {
        MonoSingleton<SoundMGR>.instance.OnEffectSound();
        confirmEffect();
    }

    private void confirmEffect()
    {
        if (MonoSingleton<GameOption>.instance.bEffectSound)
        {
            Btn_SFX.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "ON";
        }
        else
        {
            Btn_SFX.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "OFF";
        }
    }

    public void SetQuality()
    {
    }

    private void confirmQuality()
    {
        if (MonoSingleton<Zombie>.instance._IsHighQuality)
        {
            Btn_GRAPHIC.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "◀HIGH▶";
            // The label text and Unity's quality level are set together from _IsHighQuality, so
            // they cannot disagree.
            QualitySettings.SetQualityLevel((int)DefineStorage.TYPE_QUALITY.HIGH);
        }
        else
        {
            Btn_GRAPHIC.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "◀LOW▶";
            QualitySettings.SetQualityLevel((int)DefineStorage.TYPE_QUALITY.LOW);
        }
    }

    void SetUserInfo()
    {
        _LoginID.text = MonoSingleton<UserDataMgr>.instance.userInfo.userID;
        _OrigindID.text = MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID;
        _NickName.text = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
    }
}
