/*
 * Every frame, copies four NGUI sliders into the rotation speed of the UI_LOBBY_EarthRotation
 * component on _EarthRotationOpt and into three material floats on _EarthObject. Each scaled value
 * is also written into its label. Start sets the slider positions at which the scene begins.
 */
using UnityEngine;

public class UI_LOBBY_EarthViewer : MonoBehaviour {

    public GameObject _EarthObject;
    public GameObject _EarthRotationOpt;

    public UISlider _SRotateSpeed;
    public UISlider _SShininess;
    public UISlider _SRimPower;
    public UISlider _SBumpPower;


    public UILabel _LRotateSpeed;
    public UILabel _LShininess;
    public UILabel _LRimPower;
    public UILabel _LBumpPower;    
    

    void Start()
    {
        // The slider runs from 0 to 1, so 0.5 gives a rotationSpeed of 1 once Update scales it by
        // 2.
        _SRotateSpeed.value = 0.5f;
        _SShininess.value = 1.0f;
        _SRimPower.value = 1.0f;
        _SBumpPower.value = 1.0f;
    }

    void Update()
    {
        // GetComponent runs every frame, and the label shows the same scaled value that is
        // applied.
        _EarthRotationOpt.GetComponent<UI_LOBBY_EarthRotation>().rotationSpeed = _SRotateSpeed.value * 2.0f;
        _LRotateSpeed.text = (_SRotateSpeed.value * 2.0f).ToString();

        // Shininess and rim power map 0..1 onto 0..10, and bump intensity onto 0..5.
        _EarthObject.renderer.material.SetFloat("_Shininess", _SShininess.value * 10.0f);
        _LShininess.text = (_SShininess.value * 10.0f).ToString();

        _EarthObject.renderer.material.SetFloat("_RimPower", _SRimPower.value * 10.0f);
        _LRimPower.text = (_SRimPower.value * 10.0f).ToString();

        _EarthObject.renderer.material.SetFloat("_BumpIntensity", _SBumpPower.value * 5.0f);
        _LBumpPower.text = (_SBumpPower.value * 5.0f).ToString();
    }
    
}
