/*
 * Downloads an image for each add call in its own coroutine and sends CompleteImage to the target
 * with the decoded texture, or with null on error. A target that was destroyed receives nothing.
 */
using UnityEngine;
using System.Collections;

// 웹 이미지 받기: 다 받으면 대상에 CompleteImage(Texture2D) 를 보낸다 (실패면 null)
public class WebImageMgr : MonoSingleton<WebImageMgr>
{
	public void add(GameObject target, string url)
	{
		StartCoroutine(Download(target, url));
	}

	IEnumerator Download(GameObject target, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		Texture2D tex = string.IsNullOrEmpty(www.error) ? new Texture2D(2, 2, TextureFormat.ARGB32, false, false) : null;
		if (tex != null) www.LoadImageIntoTexture(tex);
		if (target != null) target.SendMessage("CompleteImage", tex, SendMessageOptions.DontRequireReceiver);
	}
}
