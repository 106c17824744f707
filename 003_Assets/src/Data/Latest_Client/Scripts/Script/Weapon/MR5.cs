/*
 * Runs the MR5 rifle with the same round-robin bullet pool and magazine counting as the assault
 * rifle. It differs in three ways. Start calls UpdateParts instead of InitData before building the
 * pool. Only the two-argument Attack plays a sound and loads a fresh muzzle effect from Resources.
 * Bullets spawn exactly at _firePos with no jitter and no bullet effect argument. Attack with a
 * position ignores that position and delegates to the two-argument shot.
 */
using UnityEngine;

public class MR5 : WeaponObject
{
    private void Start()
    {
        if (_initData)
        {
            // This relies on Awake having already run InitData, since Start only refreshes parts
            // before reading _bullet, _bulletCount and _fRange.
            UpdateParts();
            if ((bool)_bullet && _bulletCount > 0)
            {
                _bulletObjects = new GameObject[_bulletCount];
                // Bullet lifetime is range divided by 20, so a range of 40 gives 2 seconds.
                float time = _fRange / 20f;
                for (int i = 0; i < _bulletCount; i++)
                {
                    _bulletObjects[i] = Object.Instantiate(_bullet) as GameObject;
                    BulletScript component = _bulletObjects[i].GetComponent<BulletScript>();
                    component.SetLifeTime(time);
                    _bulletObjects[i].SetActive(value: false);
                }
            }
        }
    }

    private void Awake()
    {
        _uID = 208;
        InitData();
    }

    public GameObject GetNextObject()
    {
        // Returns null when there is no pool, or, after logging a warning, when every bullet is
        // still active.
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
        // Advancing past the slot just handed out makes the next search start at the following
        // slot.
        _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        if (gameObject.activeSelf)
        {
            Debug.LogWarning("Spawn of " + _bullet.name + " exceeds cache size of " + _bulletCount + "! Reusing already active object.", gameObject);
            return null;
        }
        return gameObject;
    }

    public override void Attack(Quaternion kDir, float fDist)
    {
        // If the pool is exhausted, no bullet or muzzle effect appears, but the shot still counts
        // toward reload.
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            PlayAttackSound();
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            component.SetDamage(GetAttack(), IsCritical());
            nextObject.transform.position = _firePos.position;
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
            GameObject original = null;
            // The skill flag picks which prefab is loaded. A new instance is created on every shot
            // and parented to the fire point.
            original = ((!_IsSkill) ? (Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject) : (Resources.Load("Prefab/fx/eff_rifle_muzzle_police") as GameObject));
            GameObject gameObject = Object.Instantiate(original) as GameObject;
            gameObject.transform.position = _firePos.position;
            gameObject.transform.rotation = kDir;
            gameObject.transform.parent = _firePos;
        }
        _nFireCount++;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    /// <summary>
    /// This path fires silently with no muzzle effect. It adds nFireCount to the count, and any
    /// excess over _nAMMO is dropped when the count resets to 0.
    /// </summary>
    public override void Attack(Quaternion kDir, float fDist, int nFireCount)
    {
        GameObject nextObject = GetNextObject();
        if ((bool)nextObject)
        {
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            component.SetDamage(GetAttack(), IsCritical());
            nextObject.transform.position = _firePos.position;
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
        }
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
            BulletScript component = nextObject.GetComponent<BulletScript>();
            component._player = _player;
            // nAmount is a percentage, truncated to an int: an attack of 50 with nAmount 120 deals
            // 60.
            component.SetDamage((int)(GetAttack() * nAmount * 0.01f), IsCritical());
            nextObject.transform.position = _firePos.position;
            nextObject.transform.rotation = kDir;
            nextObject.SetActive(value: true);
        }
        _nFireCount += nFireCount;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    /// <summary>
    /// kPos is ignored, and the bullet leaves from _firePos.
    /// </summary>
    public override void Attack(Vector3 kPos, Quaternion kDir, float fDist)
    {
        PlayAttackSound();
        Attack(kDir, fDist);
    }

    /// <summary>
    /// Destroys and recreates each pooled bullet as inactive. It needs _bulletObjects to have been
    /// sized in Start.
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
                    Object.Destroy(_bulletObjects[i]);
                }
                _bulletObjects[i] = Object.Instantiate(_bullet) as GameObject;
                BulletScript component = _bulletObjects[i].GetComponent<BulletScript>();
                component.SetLifeTime(time);
                _bulletObjects[i].SetActive(value: false);
            }
        }
    }
}
