/*
 * Runs a flamethrower that fires pooled fire projectiles. Awake builds the pool directly, with no
 * _initData check, giving each projectile a lifetime of range divided by 10. Each Attack takes an
 * idle projectile, arms it and launches it from _firePos. A shot counts toward reload only when a
 * projectile was available. AttackStart and Stop are overridden as empty.
 */
using UnityEngine;

public class FrameThrower : WeaponObject
{
    private void Awake()
    {
        _uID = 213;
        InitData();
        if ((bool)_bullet && _bulletCount > 0)
        {
            _bulletObjects = new GameObject[_bulletCount];
            // With a range of 30, each projectile lasts 3 seconds. Attack sets the same value
            // again on every shot.
            float time = _fRange / 10f;
            for (int i = 0; i < _bulletCount; i++)
            {
                _bulletObjects[i] = Object.Instantiate(_bullet) as GameObject;
                FireBomb component = _bulletObjects[i].GetComponent<FireBomb>();
                component.SetLifeTime(time);
                _bulletObjects[i].SetActive(value: false);
            }
        }
    }

    public override void AttackStart()
    {
    }

    public GameObject GetNextObject()
    {
        if (_bulletCount < 1 || _bullet == null)
        {
            return null;
        }
        GameObject gameObject = null;
        for (int i = 0; i < _bulletCount; i++)
        {
            gameObject = _bulletObjects[_bulletIndex];
            if (!gameObject.activeSelf)
            {
                break;
            }
            _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        }
        // The index advances past the chosen slot, so searches rotate through the pool.
        _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        if (gameObject.activeSelf)
        {
            Debug.LogWarning("Spawn of " + _bullet.name + " exceeds cache size of " + _bulletCount + "! Reusing already active object.", gameObject);
            return null;
        }
        return gameObject;
    }

    /// <summary>
    /// kPos is ignored, and the shot always leaves from _firePos.
    /// </summary>
    public override void Attack(Vector3 kPos, Quaternion kDir, float fDist)
    {
        PlayAttackSound();
        Attack(kDir, fDist);
    }

    public override void Attack(Quaternion kDir, float fDist)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            FireBomb component = nextObject.GetComponent<FireBomb>();
            component.SetDamege(GetAttack(), IsCritical());
            component.SetLifeTime(_fRange / 10f);
            nextObject.transform.position = _firePos.position;
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            // Unlike the rifles, a shot that found no free projectile is not counted toward
            // reload.
            _nFireCount++;
            if (_nFireCount >= _nAMMO)
            {
                _nFireCount = 0;
                _bisReload = true;
            }
        }
    }

    public override void Stop()
    {
    }
}
