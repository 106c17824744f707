/*
 * Fires pistol rounds from a pool of ten inactive bullet copies built in Awake and handed out
 * round-robin by GetNextObject. Each Attack places a free bullet at the fire point, turns it on,
 * plays a shot sound and spawns a flash. It then advances the shot counter that raises the reload
 * flag at the ammo limit.
 */
using UnityEngine;

public class Pistol_10mm : WeaponObject {
	
	void Awake() {
		_uID = 205;
		InitData();
		
		// Set after InitData, so the pool holds ten whatever InitData assigned. Bullet lifetime
		// here is range divided by 10.
		_bulletCount = 10;
		if(this._bullet && this._bulletCount > 0) {

			_bulletObjects = new GameObject[this._bulletCount];
			float fLifeTime = _fRange / 10f;
			for(int i = 0; i < _bulletCount; i++){
				_bulletObjects[i] = (GameObject) Instantiate(_bullet);
				BulletScript b = _bulletObjects[i].GetComponent<BulletScript>();
				b.SetLifeTime(fLifeTime);
				_bulletObjects[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Returns the first inactive bullet from the current index onward and moves the index one past
	/// it. When all ten are active it logs a warning and returns null, so the attack fires nothing.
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
			goBullet.transform.position 	= _firePos.position;
			goBullet.transform.rotation 	= kDir;
			goBullet.SetActive(true);
			
			AudioClip audioClip   = Resources.Load("Sound/SWAT_Assaultrifle") as AudioClip;
			MonoSingleton<SoundMGR>.instance.PlayEFM(audioClip, _firePos.position,1.0f);
			
			GameObject flash = Resources.Load("Prefab/fx/Fire_flash") as GameObject;
			GameObject flashClone = Instantiate( flash ) as GameObject; 
			flashClone.transform.position = _firePos.position;
			// The flash is not parented to the fire point, so it stays where the shot was fired.
			flashClone.transform.rotation = kDir;	
		}
		
			
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
}
