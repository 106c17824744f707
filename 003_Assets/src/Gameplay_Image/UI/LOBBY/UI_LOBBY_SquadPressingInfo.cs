/*
 * Shows _DescObject while the object is held for at least 0.5 seconds and hides it again on
 * release. OnPress only sets a flag, which Update polls each frame to accumulate hold time.
 */
using UnityEngine;

public class UI_LOBBY_SquadPressingInfo : MonoBehaviour {

	private bool _IsPress;
	private bool _IsShowInfo;
	private float _PressingTime;

	private float _PressingMaxTime = 0.5f;

	public GameObject _DescObject;

	void Start () {
        
		_DescObject.SetActive (false);
	}

	void Update () {
		if (_IsPress) {
			_PressingTime += Time.deltaTime;

			// _IsShowInfo keeps the popup from being activated again on every later frame of the
			// same hold.
			if (!_IsShowInfo && _PressingTime >= _PressingMaxTime) {

				_IsShowInfo = true;
				ShowItemInfo(true);
			}

		} else {
			
			_PressingTime = 0.0f;

			_IsShowInfo = false;
			ShowItemInfo(false);
		}
	}

	public void ShowItemInfo(bool IsShow) {
		if (IsShow) {
			_DescObject.SetActive(true);
		} else {
			_DescObject.SetActive(false);
		}
	}

	private void OnPress (bool pressed) {
		_IsPress = pressed;
	}

}
