/*
 * Runs a pooled assault rifle in which each shot takes an idle bullet from a fixed array, arms it
 * with the player and damage, and activates it at the muzzle with a small random offset. Awake
 * sets the weapon id and loads data, and Start then builds the bullet pool. Every Attack overload
 * spawns a pooled muzzle effect, restarts a 0.1 second light fade that Update runs down, and
 * counts the shot toward the magazine size. When the count reaches _nAMMO it resets and raises
 * _bisReload.
 */
using System;
using UnityEngine;

public class AssaultRifle : WeaponObject
{
    /// <summary>
    /// Peak light intensity. Update scales it down to zero as _lightTime runs out.
    /// </summary>
    private float _intensity;

    /// <summary>
    /// Seconds left in the muzzle-light fade. Each shot sets it to 0.1, and it is clamped at 0 once
    /// the fade ends.
    /// </summary>
    private float _lightTime;

    protected Light _light;

    /// <summary>
    /// Start runs after Awake, so when _initData is set, InitData runs a second time before the
    /// pool is built.
    /// </summary>
    private void Start()
    {
        if (_initData)
        {
            InitData();
            // The pool is built only if a bullet prefab exists and the count is positive, and
            // GetNextObject checks the same two conditions before touching the array.
            if ((bool)_bullet && _bulletCount > 0)
            {
                _bulletObjects = new GameObject[_bulletCount];
                // Bullet lifetime scales with range. A _fRange of 40 gives each bullet 2 seconds.
                float time = _fRange / 20f;
                for (int i = 0; i < _bulletCount; i++)
                {
                    _bulletObjects[i] = UnityEngine.Object.Instantiate(_bullet) as GameObject;
                    BulletScript component = _bulletObjects[i].GetComponent<BulletScript>();
                    component.SetLifeTime(time);
                    // An inactive bullet counts as free. GetNextObject hands out only inactive
                    // entries.
                    _bulletObjects[i].SetActive(value: false);
                }
            }
        }
    }

    private void Awake()
    {
        _uID = 209;
        InitData();
    }

    private void Update()
    {
        if ((bool)_light && _lightTime > 0f)
        {
            _lightTime -= Time.deltaTime;
            if (_lightTime < 0f)
            {
                _lightTime = 0f;
            }
            // The fade is linear. With 0.05 s left, the light is at 0.05 / 0.1 = half of
            // _intensity.
            _light.intensity = _lightTime / 0.1f * _intensity;
        }
    }

    /// <summary>
    /// Searches the pool round-robin from _bulletIndex for the first inactive bullet. It returns
    /// null when the pool is empty or when every bullet is still in flight.
    /// </summary>
    public GameObject GetNextObject()
    {
        if (_bulletCount < 1 || _bullet == null)
        {
            return null;
        }
        GameObject gameObject = null;
        // The loop visits each slot at most once. Occupied slots advance the index, and an idle
        // slot stops the loop.
        for (int i = 0; i < _bulletCount; i++)
        {
            gameObject = _bulletObjects[_bulletIndex];
            if (!gameObject.activeSelf)
            {
                break;
            }
            _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        }
        // The index advances past the slot just chosen, so the next search starts after it. With 3
        // bullets and slot 1 free, the index ends at 2.
        _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        // This holds only when every slot was active. The warning is logged and no bullet is
        // handed out.
        if (gameObject.activeSelf)
        {
            Debug.LogWarning("Spawn of " + _bullet.name + " exceeds cache size of " + _bulletCount + "! Reusing already active object.", gameObject);
            return null;
        }
        return gameObject;
    }

    /// <summary>
    /// Fires one bullet from _firePos. If the pool is exhausted, no bullet, sound or flash appears,
    /// but the shot still counts toward reload.
    /// </summary>
    public override void Attack(Quaternion kDir, float fDist)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            GameObject original = null;
            // The skill flag picks which pooled muzzle effect is spawned.
            original = ((!_IsSkill) ? MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_new") : MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_swat_new"));
            GameObject gameObject = original;
            gameObject.transform.position = _firePos.position;
            gameObject.transform.rotation = kDir;
            // The muzzle effect is parented to the fire point so that it follows the gun while it
            // plays.
            gameObject.transform.parent = _firePos;
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            component.SetDamage(GetAttack(), IsCritical(), bulletEffect);
            // Each axis gets up to ±0.1 units of jitter, so consecutive bullets don't start from
            // the exact same point.
            nextObject.transform.position = _firePos.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            // Restarting the fade here makes rapid fire keep the light at full strength.
            _lightTime = 0.1f;
            if ((bool)_light)
            {
                _light.enabled = true;
            }
        }
        // With _nAMMO of 30, the 30th counted shot resets the count to 0 and flags a reload.
        _nFireCount++;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    public override void Attack(Quaternion kDir, float fDist, int nFireCount)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            GameObject original = null;
            original = ((!_IsSkill) ? MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_new") : MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_swat_new"));
            GameObject gameObject = original;
            gameObject.transform.position = _firePos.position;
            gameObject.transform.rotation = kDir;
            gameObject.transform.parent = _firePos;
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            component.SetDamage(GetAttack(), IsCritical(), bulletEffect);
            nextObject.transform.position = _firePos.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            _lightTime = 0.1f;
            if ((bool)_light)
            {
                _light.enabled = true;
            }
        }
        // The count can jump by more than one. Any excess is dropped on reset: 28 + 3 = 31 goes to
        // 0, not 1.
        _nFireCount += nFireCount;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    public override void Attack(Quaternion kDir, float fDist, int nFireCount, int nAmount)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            GameObject original = null;
            original = ((!_IsSkill) ? MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_new") : MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_swat_new"));
            GameObject gameObject = original;
            gameObject.transform.position = _firePos.position;
            gameObject.transform.rotation = kDir;
            gameObject.transform.parent = _firePos;
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            // nAmount is a percentage of base attack, and the result is truncated to an int. An
            // attack of 40 with nAmount 150 deals 60.
            component.SetDamage((int)(GetAttack() * nAmount * 0.01f), IsCritical(), bulletEffect);
            nextObject.transform.position = _firePos.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            _lightTime = 0.1f;
            if ((bool)_light)
            {
                _light.enabled = true;
            }
        }
        _nFireCount += nFireCount;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    /// <summary>
    /// Same as the two-argument shot, except the bullet starts from kPos while the muzzle effect
    /// stays at _firePos.
    /// </summary>
    public override void Attack(Vector3 kPos, Quaternion kDir, float fDist)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            GameObject original = null;
            original = ((!_IsSkill) ? MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_new") : MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_rifle_muzzle_swat_new"));
            GameObject gameObject = original;
            gameObject.transform.position = _firePos.position;
            gameObject.transform.rotation = kDir;
            gameObject.transform.parent = _firePos;
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            component.SetDamage(GetAttack(), IsCritical(), bulletEffect);
            nextObject.transform.position = kPos + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            _lightTime = 0.1f;
            if ((bool)_light)
            {
                _light.enabled = true;
            }
        }
        _nFireCount++;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    /// <summary>
    /// Replaces every pooled bullet with a fresh inactive copy. It assumes _bulletObjects already
    /// holds _bulletCount slots, as Start builds.
    /// </summary>
    public override void ResetBullet()
    {
        if ((bool)_bullet)
        {
            float time = _fRange / 20f;
            for (int i = 0; i < _bulletCount; i++)
            {
                if (_bulletObjects[i] != null)
                {
                    UnityEngine.Object.Destroy(_bulletObjects[i]);
                }
                _bulletObjects[i] = UnityEngine.Object.Instantiate(_bullet) as GameObject;
                BulletScript component = _bulletObjects[i].GetComponent<BulletScript>();
                component.SetLifeTime(time);
                _bulletObjects[i].SetActive(value: false);
            }
        }
    }
}
