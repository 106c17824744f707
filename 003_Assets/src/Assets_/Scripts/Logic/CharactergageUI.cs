/*
 * Sets the foreground sprite. For squads it also shows S_Class with the class_level sprite;
 * otherwise it hides Z_Level.
 */
using UnityEngine;


public class CharactergageUI : MonoBehaviour {

    public UISprite Background;
    public UISprite Foreground;
    public UISprite Z_Level;

    public UISprite S_Class;

    public void SetGageUI(string foreground, bool issquad, string class_level)
    {
        if(issquad)
        {
            S_Class.gameObject.SetActive(true);
            S_Class.spriteName = class_level;
            // MakePixelPerfect resizes the sprite to fit its new image.
            S_Class.MakePixelPerfect();
        }
        else
        {
            Z_Level.gameObject.SetActive(false);
        }

        Foreground.spriteName = foreground;
        Foreground.MakePixelPerfect();
    }
}
