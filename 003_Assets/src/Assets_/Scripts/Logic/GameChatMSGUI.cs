/*
 * Shows a chat icon chosen by sprite name, and removes itself when OnFinish is called.
 */
using UnityEngine;

public class GameChatMSGUI : MonoBehaviour {


    string _spriteName;

    public UISprite _sprite;


    public string spriteName
    {
        get
        {
            return _spriteName;
        }
        set
        {

            _spriteName = value;
            // If the atlas lacks the name, the icon is hidden and no sound plays. If the name is
            // found, the icon is shown, resized, and plays M_Radio at quarter volume.
            if (_sprite.atlas.GetSprite(_spriteName) == null)
            {
                _sprite.gameObject.SetActive(false);
            }
            else
            {
                _sprite.gameObject.SetActive(true);
                _sprite.spriteName = _spriteName;
                _sprite.MakePixelPerfect();
                AudioClip abc1 = Resources.Load("Sound/M_Radio") as AudioClip;
                AudioSource.PlayClipAtPoint(abc1, Vector3.zero, 0.25f);
            }
        }
    }

    void OnFinish()
    {
        Destroy(gameObject);
    }
}
