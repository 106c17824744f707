/*
 * Plays one of three shared button sound effects on an OnClick message, taking the clip from the
 * SoundMGR singleton according to the enum chosen in the inspector, always at volume 1.0.
 */
using UnityEngine;

public class PlayButtonSound : MonoBehaviour {

    public SoundMGR.BUTTONSOUND _Btn_SoundNum = SoundMGR.BUTTONSOUND.SOUND_THREE;

	void OnClick () {
        // Only the three listed values play anything; any other enum value leaves the click
        // silent.
        switch (_Btn_SoundNum)
        {
            case SoundMGR.BUTTONSOUND.SOUND_ONE:
                MonoSingleton<SoundMGR>.instance.PlayButtonEFM(MonoSingleton<SoundMGR>.instance._Btn_Effect_1, 1.0f);
                break;
            case SoundMGR.BUTTONSOUND.SOUND_TWO:
                MonoSingleton<SoundMGR>.instance.PlayButtonEFM(MonoSingleton<SoundMGR>.instance._Btn_Effect_2, 1.0f);
                break;
            case SoundMGR.BUTTONSOUND.SOUND_THREE:
                MonoSingleton<SoundMGR>.instance.PlayButtonEFM(MonoSingleton<SoundMGR>.instance._Btn_Effect_3, 1.0f);
                break;
        }
    }

    
}
