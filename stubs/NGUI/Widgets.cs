// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel): they keep their values.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public enum Pivot { Left, Center, Right }
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth, width = 100, height = 100;
	public override float alpha { get => color.a; set => color.a = value; }
	public Vector2 localSize => new Vector2(width, height);
	/// <summary>
	/// This stub does nothing here; in NGUI it snaps the widget's size and position to whole
	/// pixels.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Vector2 relativeSize => new Vector2(text == null ? 0 : text.Length, 1f);
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}

public class UISpriteData { public string name; }

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public UISpriteData GetSprite(string name) => spriteList.Find(s => s.name == name);
}

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, Explicit }
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
}
