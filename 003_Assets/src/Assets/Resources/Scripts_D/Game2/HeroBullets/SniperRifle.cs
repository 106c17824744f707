/*
 * Fires single sniper rounds from a pool of inactive bullet copies, built in Start only when
 * _initData is set. Each Attack takes the next free bullet from GetNextObject and plays the shot
 * sound and a muzzle flash. It passes damage, critical state and bulletEffect to the bullet,
 * places it with a small random offset and activates it. Both overloads advance the shot counter
 * that raises the reload flag at the ammo limit.
 */
using UnityEngine;

public class SniperRifle : WeaponObject {

	void Awake() {
		_uID = 211;
		InitData();
	}
	

	// Use this for initialization
	void Start () {
		// InitData runs again here after Awake's call. The pool is then sized from _bulletCount,
		// with lifetime set to range divided by 20.
		if (_initData) {
			InitData();
			
			if(this._bullet && this._bulletCount > 0) {
				_bulletObjects = new GameObject[this._bulletCount];
				float fLifeTime = _fRange / 20f;
				for(int i = 0; i < _bulletCount; i++){
					_bulletObjects[i] = (GameObject) Instantiate(_bullet);
					BulletScript b = _bulletObjects[i].GetComponent<BulletScript>();
					b.SetLifeTime(fLifeTime);
					_bulletObjects[i].SetActive(false);
				}
			}
	    }
	}
	
	/// <summary>
	/// Returns the first inactive bullet at or after the current index and moves the index one past
	/// it. With every bullet active it logs a warning and returns null, and the attack then fires
	/// nothing.
	/// </summary>
	public GameObject GetNextObject()
	{	
		if(_bulletCount < 1 || this._bullet == null)
			return null;
		
        GameObject go = null;
        for(int i = 0; i < _bulletCount; i++)
        {
           go = _bulletObjects[_bulletIndex];
           if (!go.activeSelf)
           {
              break;
           }

           _bulletIndex = (_bulletIndex + 1) % _bulletCount;
        }
        _bulletIndex = (_bulletIndex + 1) % _bulletCount;

        if (go.activeSelf)
        {
            Debug.LogWarning("Spawn of " + _bullet.name + " exceeds cache size of " + _bulletCount + "! Reusing already active object.", go);
            return null;
        }
        return go;
	}
	
	public override void Attack( Quaternion kDir, float fDist )
	{
		GameObject goBullet    	= GetNextObject();
		if (goBullet)
		{
			// Sound and flash play only when a bullet was available.
			PlayAttackSound();
			
			GameObject shotFlash = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
			GameObject shotFlashClone = Instantiate( shotFlash ) as GameObject; 
			shotFlashClone.transform.position = _firePos.position;
			shotFlashClone.transform.rotation = kDir;
			shotFlashClone.transform.parent = _firePos;
			
			BulletScript component 	= goBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical(), bulletEffect);
			// Each axis gets a random offset between -0.1 and 0.1, so shots start within a small
			// cube around the fire point.
			goBullet.transform.position 	= _firePos.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
			goBullet.transform.rotation 	= kDir;
			goBullet.SetActive(true);
		}
		
		// Counted whether or not a bullet fired, so an exhausted pool still drains ammo.
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
	
	
	public override void Attack( Vector3 kPos, Quaternion kDir, float fDist )
	{
		GameObject goBullet    	= GetNextObject();
		if (goBullet)
		{
			PlayAttackSound();
			
			GameObject shotGunFlash = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
			GameObject shotGunFlashClone = Instantiate( shotGunFlash ) as GameObject; 
			// The flash is placed at kPos and then parented to the fire point. Assigning parent
			// this way keeps its world position.
			shotGunFlashClone.transform.position = kPos;
			shotGunFlashClone.transform.rotation = kDir;
			shotGunFlashClone.transform.parent = _firePos;
			
			BulletScript component 	= goBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical(), bulletEffect);
			goBullet.transform.position 	= kPos + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
			goBullet.transform.rotation 	= kDir;
			goBullet.SetActive(true);
		}
		
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
}
