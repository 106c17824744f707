/*
 * Shows a description object while this widget is held for at least half a second, and hides it on
 * release.
 */
using UnityEngine;

public class UI_SQUAD_PressingInfo : MonoBehaviour
{
  private bool _IsPress = false;
  private bool _IsShowInfo;
  private float _PressingTime = 0.0f;
  private float _PressingMaxTime = 0.5f;

  public GameObject _DescObject;
  void Start()
  {
    _DescObject.SetActive(false);
  }

  /// <summary>
  /// While pressed, hold time builds up each frame and the description is shown once when it
  /// crosses _PressingMaxTime; while released, the timer and flag reset and the description is
  /// hidden every frame.
  /// </summary>
  void Update()
  {
    if (_IsPress)
    {
      _PressingTime += Time.deltaTime;
      if (_IsShowInfo == false && _PressingTime >= _PressingMaxTime)
      {
        _IsShowInfo = true;

        ShowItemInfo(true);
      }
    }
    else
    {
      _PressingTime = 0.0f;
      _IsShowInfo = false;
      ShowItemInfo(false);
    }
  }

  public void ShowItemInfo(bool IsShow)
  {
    if (IsShow)
      _DescObject.SetActive(true);
    else
      _DescObject.SetActive(false);
  }

  void OnPress(bool pressed)
  {
    _IsPress = pressed;
  }
}
