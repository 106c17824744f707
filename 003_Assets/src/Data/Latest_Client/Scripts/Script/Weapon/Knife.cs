/*
 * Drives a knife's swipe trail. LateUpdate advances the trail in fixed 0.003 s substeps spread
 * across the frame's clamped delta time, and Attack() starts a new trail. Attack(kDir, fDist) does
 * nothing.
 */
using UnityEngine;

public class Knife : WeaponObject
{
    public WeaponTrail _swipe;

    private float tempT;

    protected float t = 0.033f;

    private void Awake()
    {
        _uID = 201;
        InitData();
        _swipe = null;
        _swipe = GetComponentInChildren<WeaponTrail>();
        if ((bool)_swipe)
        {
            _swipe.SetTime(0f, 0.467f, 0.1f);
        }
    }

    protected virtual void LateUpdate()
    {
        // Delta time is capped at 0.066 s, which bounds the substeps per frame to about 22.
        t = Mathf.Clamp(Time.deltaTime, 0f, 0.066f);
        if ((bool)_swipe && t > 0f)
        {
            // With t = 0.01 and tempT = 0, the trail steps at 0.003, 0.006, 0.009 and 0.012, then
            // carries 0.002 into the next frame.
            while (tempT < t)
            {
                tempT += 0.003f;
                if (_swipe.time > 0f)
                {
                    // Each substep is sampled at its own time inside the frame, starting from
                    // Time.time - t.
                    _swipe.Itterate(Time.time - t + tempT);
                }
                else
                {
                    _swipe.ClearTrail();
                }
            }
            tempT -= t;
            if (_swipe.time > 0f)
            {
                _swipe.UpdateTrail(Time.time, t);
            }
        }
    }

    public override void Attack(Quaternion kDir, float fDist)
    {
    }

    public override void Attack()
    {
        if ((bool)_swipe)
        {
            // Uses the same timing values that Awake passes to SetTime.
            _swipe.StartTrail(0.467f, 0.1f);
        }
    }
}
