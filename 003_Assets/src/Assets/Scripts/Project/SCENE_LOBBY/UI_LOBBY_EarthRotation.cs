/*
 * Spins the object in _EarthObject from drag input and lets the spin die away on its own. OnDrag
 * resets the spin strength and blends each drag delta into a running average. Update lowers the
 * spin strength every frame, caps the averaged speed, and rotates the target. A press (OnPress)
 * zeroes the average, which stops the spin at once.
 */
using UnityEngine;

public class UI_LOBBY_EarthRotation : MonoBehaviour {

    public GameObject _EarthObject;

    private Transform _EarthTransform;
    private float curRotationSpeed;
    private Transform _transform;

    public GameObject _MainCamera;
    public float rotationSpeed = 2.0f;
    public float lerpSpeed = 1.0f;



    private Vector3 speed = new Vector3();
    private Vector3 avgSpeed = new Vector3();
    private float spinMaxSpeed = 5.0f;

    void Start()
    {
        this._transform = _EarthObject.transform;
        this._EarthTransform = _EarthObject.transform;
    }

    void Update()
    {      
        // Once the strength reaches zero, the average is also cleared, so the next drag starts
        // from rest. With rotationSpeed 2 and a drop of 0.8 per second, a spin lasts 2 / 0.8 = 2.5
        // s.
        if (curRotationSpeed <= 0)
        {
            curRotationSpeed = 0;
            avgSpeed = Vector3.zero;
        }
        else
        {
            curRotationSpeed -= Time.deltaTime * 0.8f;
        }

        speed = avgSpeed;
        float time = Time.deltaTime * lerpSpeed;
        // speed is rebuilt from avgSpeed every frame, so the lerp scales it once rather than
        // compounding. For example, avgSpeed.x 4 with dt 0.02 and lerpSpeed 1 gives 3.92. Only
        // positive components are capped.
        speed = FixedMaxSpeed(Vector3.Lerp(speed, Vector3.zero, time));


        // The axes come from this component's own transform, not from the earth's, and they are
        // applied in world space.
        _transform.Rotate(base.transform.up * speed.x * curRotationSpeed, Space.World);
        _transform.Rotate(base.transform.right * speed.y * curRotationSpeed, Space.World);
    }

    private Vector3 FixedMaxSpeed(Vector3 spd)
    {
        Vector3 temp = new Vector3();
        temp = spd;

        if (temp.x >= spinMaxSpeed)
        {
            temp.x = spinMaxSpeed;
        }

        if (temp.y >= spinMaxSpeed)
        {
            temp.y = spinMaxSpeed;
        }

        return temp;
    }

    void OnPress(bool isDown)
    {
        if (isDown) 
        {                
            avgSpeed = Vector3.zero;
        }
    }

    void OnDrag(Vector2 delta)
    {
        curRotationSpeed = rotationSpeed;
        // The horizontal delta is negated before it drives rotation about the up axis.
        speed = new Vector3(-delta.x, delta.y, 0.0f);
        // Each drag event moves the average only dt * 0.5 of the way, which is about 1% at 0.02 s.
        avgSpeed = Vector3.Lerp(avgSpeed, speed, Time.deltaTime * 0.5f);
    }
    	
}
