/*
 * Fires a shotgun spread from a pool of inactive bullet copies built in Awake. Each Attack
 * overload takes up to seven bullets from GetNextObject and aims them at yaw offsets from -30 to
 * 30 degrees in 10-degree steps around the given direction. It sets their player and damage and
 * activates them, stopping early if the pool runs dry. A temporary GameObject computes each yawed
 * rotation and is destroyed afterwards. One shot counts once toward reload, however many pellets
 * left.
 */
using UnityEngine;

public class ShotGun : WeaponObject {
	
	// Use this for initialization
	void Awake () 
	{
		_uID = 210;
		InitData();
		
		if(this._bullet && this._bulletCount > 0) {
			_bulletObjects = new GameObject[this._bulletCount];
			// Lifetime is range divided by 20, so a range of 10 gives 0.5.
			float fLifeTime = _fRange / 20f;
			for(int i = 0; i < _bulletCount; i++){
				_bulletObjects[i] = (GameObject) Instantiate(_bullet);
				BulletScript b = _bulletObjects[i].GetComponent<BulletScript>();
				b.SetLifeTime(fLifeTime);
				_bulletObjects[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Searches from the current index for an inactive bullet and moves the index past where it
	/// stopped. It returns null with a warning if all are active, so a full seven-pellet spread
	/// needs at least seven free bullets.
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
		PlayAttackSound();

		GameObject obj = new GameObject();
		GameObject shotGunBullet = null;
		// Float steps of 10 land exactly on -30, -20, -10, 0, 10, 20 and 30, giving seven pellets.
		for( float angle = -30f ; angle <= 30f ; angle += 10f )
		{
			shotGunBullet    	= GetNextObject();
			if (!shotGunBullet)
				break;
			
			BulletScript component 	= shotGunBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical());
			shotGunBullet.transform.position 	= _firePos.position;
			shotGunBullet.transform.rotation 	= kDir;
			obj.transform.position 	= shotGunBullet.transform.position;
			obj.transform.rotation 	= shotGunBullet.transform.rotation;
			// Rotating about its own position leaves the helper's position unchanged and only adds
			// yaw around world up. That rotation is then copied to the pellet.
			obj.transform.RotateAround(obj.transform.position,Vector3.up,angle);
			shotGunBullet.transform.rotation = obj.transform.rotation;
			
			shotGunBullet.SetActive(true);
		}
		// A new helper is created on every shot, so it is destroyed here to keep empty objects
		// from piling up in the scene.
		Destroy(obj);
		GameObject shotGunFlash = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
		GameObject shotGunFlashClone = Instantiate( shotGunFlash ) as GameObject; 
		shotGunFlashClone.transform.position = _firePos.position;
		shotGunFlashClone.transform.rotation = kDir;
		shotGunFlashClone.transform.parent = _firePos;
		
		// Counted once per shot, not per pellet, and even if no pellet was free.
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
	
	
	public override void Attack( Vector3 kPos, Quaternion kDir, float fDist )
	{
		PlayAttackSound();

		GameObject obj = new GameObject();
		GameObject shotGunBullet = null;
		for( float angle = -30f ; angle <= 30f ; angle += 10f )
		{
			shotGunBullet    	= GetNextObject();
			if (!shotGunBullet)
				break;
			
			BulletScript component 	= shotGunBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical());
			// This overload fires from the given position instead of the fire point, and its smoke
			// effect is left unparented.
			shotGunBullet.transform.position 	= kPos;
			shotGunBullet.transform.rotation 	= kDir;
			obj.transform.position 	= shotGunBullet.transform.position;
			obj.transform.rotation 	= shotGunBullet.transform.rotation;
			obj.transform.RotateAround(obj.transform.position,Vector3.up,angle);
			shotGunBullet.transform.rotation = obj.transform.rotation;
			
			shotGunBullet.SetActive(true);
		}
		Destroy(obj);
		GameObject shotGunFlash = Resources.Load("Prefab/fx/eff_shotgun_smoke") as GameObject;
		GameObject shotGunFlashClone = Instantiate( shotGunFlash ) as GameObject; 
		shotGunFlashClone.transform.position = kPos;
		shotGunFlashClone.transform.rotation = kDir;
		
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
	
	
	public override void Attack( Quaternion kDir, float fDist, int nFireCount )
	{
		PlayAttackSound();
		
		// The muzzle flash is spawned before any pellet is taken, so it appears even when the pool
		// is empty.
		GameObject shotGunFlash = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
		GameObject shotGunFlashClone = Instantiate( shotGunFlash ) as GameObject; 
		shotGunFlashClone.transform.position = _firePos.position;
		shotGunFlashClone.transform.rotation = kDir;
		shotGunFlashClone.transform.parent = _firePos;
		
		GameObject obj = new GameObject();
		GameObject shotGunBullet = null;
		for( float angle = -30f ; angle <= 30f ; angle += 10f )
		{
			shotGunBullet    	= GetNextObject();
			if (!shotGunBullet)
				break;
			
			BulletScript component 	= shotGunBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical());

			shotGunBullet.transform.position 	= _firePos.position;
			shotGunBullet.transform.rotation 	= kDir;
			obj.transform.position 	= shotGunBullet.transform.position;
			obj.transform.rotation 	= shotGunBullet.transform.rotation;
			obj.transform.RotateAround(obj.transform.position,Vector3.up,angle);
			shotGunBullet.transform.rotation = obj.transform.rotation;
			
			shotGunBullet.SetActive(true);
		}
		Destroy(obj);
		
		// The caller's count is added in one step, and any overshoot past _nAMMO is discarded at
		// reset.
		_nFireCount += nFireCount;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
}
