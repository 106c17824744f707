/*
 * Forces full-resolution textures while this camera renders by setting the master texture limit to
 * zero. The saved limit is restored when the camera is destroyed.
 */
using UnityEngine;

public class RenderTextureCamera : MonoBehaviour {
	
	int _textureQuality;
	
	void OnDestroy()
	{
		QualitySettings.masterTextureLimit = _textureQuality;
	}
	void OnPreRender()
	{
		if(QualitySettings.masterTextureLimit!=0) 
		{
			_textureQuality = QualitySettings.masterTextureLimit;
			QualitySettings.masterTextureLimit = 0;
		}
	}
	void OnPostRender()
	{
	}
}
