/*
 * Fires pooled nail projectiles. A fixed set of bullet copies is created once and kept inactive.
 * GetNextObject hands them out round-robin to the Attack overloads, which place each one at the
 * fire point, give it the player and damage, and switch it on. Every Attack call also advances a
 * shot counter. When the counter reaches the ammo limit it resets to zero and raises the reload
 * flag, whether or not a free bullet was found.
 */
using UnityEngine;

public class NailGun : WeaponObject {
	// Use this for initialization
	void Start () {
		// Unity runs Start after Awake, so the pool is sized from values InitData has already
		// filled in. Lifetime is range divided by 20, so a range of 40 gives each bullet a
		// lifetime of 2.
		if (_initData) {
			UpdateParts();
			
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
	
	void Awake() {
		_uID = 214;
		InitData();
	}

	
	/// <summary>
	/// Scans at most _bulletCount slots from the current index for an inactive bullet, then moves
	/// the index one past the slot it stopped on. With 3 slots, index 1 and slot 1 busy, it checks
	/// slot 1, then slot 2, returns slot 2 and leaves the index at 0. If every slot is active it
	/// logs a warning and returns null.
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
			PlayAttackSound();
			BulletScript component 	= goBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical());
			
			goBullet.transform.position 	= _firePos.position;
			goBullet.transform.rotation 	= kDir;
			goBullet.SetActive(true);
			
			AudioClip Mh5audioClip   = Resources.Load("Sound/Police_MR5") as AudioClip;
			MonoSingleton<SoundMGR>.instance.PlayEFM(Mh5audioClip, _firePos.position, 0.25f);
			
			GameObject shotGunFlash = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
			GameObject shotGunFlashClone = Instantiate( shotGunFlash ) as GameObject; 
			shotGunFlashClone.transform.position = _firePos.position;
			shotGunFlashClone.transform.rotation = kDir;
			shotGunFlashClone.transform.parent = _firePos;
		}
	    // Counted even when no bullet was free, so a busy pool still uses up ammo.
	    _nFireCount ++;
	    if( _nFireCount >= _nAMMO )
	    {
	        _nFireCount = 0;
	        _bisReload = true;
	    }
	}
	
	
	public override void Attack( Quaternion kDir, float fDist, int nFireCount )
	{
		GameObject goBullet    	= GetNextObject();
		if (goBullet)
		{	
			BulletScript component 	= goBullet.GetComponent<BulletScript>();
			component._player		= this._player;
			component.SetDamage(GetAttack(), IsCritical());
			
			goBullet.transform.position 	= _firePos.position;
			goBullet.transform.rotation 	= kDir;
			goBullet.SetActive(true);
		}
	    // Adds the caller's count in one step, and any excess past _nAMMO is dropped: a count of 8
	    // plus 3 against a limit of 10 resets to 0.
	    _nFireCount += nFireCount;
	    if( _nFireCount >= _nAMMO )
	    {
	        _nFireCount = 0;
	        _bisReload = true;
	    }
	}
	
	
	public override void Attack( Vector3 kPos, Quaternion kDir, float fDist ) 
	{
		// The sound plays here before the pool is checked, and the delegated call places the
		// bullet at _firePos rather than kPos.
		PlayAttackSound();
		Attack(kDir, fDist);
	}
}
