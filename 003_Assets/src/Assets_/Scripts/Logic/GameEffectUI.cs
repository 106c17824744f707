/*
 * Flashes a hit overlay. Hit shakes the camera and sets alpha to 1, and Update then fades it back
 * to zero.
 */
using UnityEngine;

public class GameEffectUI : MonoSingleton<GameEffectUI>
{

	int _curEffect = 0;
	float _curAlpha = 0;

    public GameObject _effect0;

    // Use this for initialization
    void Start()
    {
        _effect0.SetActive(false);
      
    }

    // Update is called once per frame
    void Update()
    {
        if (_curAlpha > 0)
        {
            // Alpha drops by one unit per second, so a fresh hit fades out in one second.
            _curAlpha -= Time.deltaTime;
            _curAlpha = Mathf.Max(_curAlpha, 0);
            if (_effect0 != null)
            {
              
                _effect0.GetComponent<UISprite>().color = new Color(1, 1, 1, _curAlpha);
                
            }
        }
    }
    public void Hit()
    {
        MonoSingleton<GameCamera>.instance.HitShake();

        // A hit after the fade ends restarts the overlay. A hit during a fade only resets alpha to
        // 1.
        if (_curAlpha <= 0)
        {
            _curAlpha = 1;
            if (_effect0 != null)
            {
                _effect0.SetActive(false);
            }

            _curEffect = Random.Range(0, 3);
            if (_effect0 != null)
            {
                
                    _effect0.SetActive(true);
                    _effect0.GetComponent<UISprite>().color = new Color(1, 1, 1, _curAlpha);

            }
        }
        else
        {
            _curAlpha = 1;
        }
    }
}
