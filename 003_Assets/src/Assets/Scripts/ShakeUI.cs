/*
 * Shakes an object once after it starts. It saves the start position and sets intensity to
 * _shake_rank. Each frame, while intensity is positive, it jitters x and y within ±intensity × 0.1
 * of that position and subtracts _shake_decay, then snaps back. For example, rank 1 with decay 0.1
 * gives about ten frames. A decay of zero never ends the shake.
 */
using UnityEngine;

public class ShakeUI : MonoBehaviour {

    public float _shake_decay;
    public float _shake_intansity;
    public float _shake_rank;
    Vector3 _shakePosition;
    Quaternion _shakeRotation;
    Vector3 _vector;

	void Start () {
        _vector.x = this.transform.position.x;
        _vector.y = this.transform.position.y;
        _vector.z = this.transform.position.z;
        Shaking();
	}

	void Update () {
        if(_shake_intansity > 0)
        {
            _shakePosition = _vector;
            _shakePosition.x = _vector.x + Random.Range(-_shake_intansity, _shake_intansity) * 0.1f;
            _shakePosition.y = _vector.y + Random.Range(-_shake_intansity, _shake_intansity) * 0.1f;
            this.transform.position = _shakePosition;
            _shake_intansity -= _shake_decay;
        }
        else
        {
            this.transform.position = _vector;
            _shakePosition = Vector3.zero;
            _shake_intansity = 0;
        }
    }

    void Shaking()
    {
        _shake_intansity = _shake_rank;
    }
}
