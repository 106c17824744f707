/*
 * Handles a ranged NPC that fires pooled bullets. Start makes an instance of the bullet prefab and
 * builds a fixed pool of inactive copies, each with a five-second lifetime. GetNextObject walks
 * the pool round-robin for an inactive bullet. The eventFire animation event places that bullet at
 * _bulletPos with table damage and activates it; a bullet is reusable once it is inactive again.
 * RunDisappear plays the splash, death animation, item drop and fade without kill credit, and Dead
 * adds the kill and statistics first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskforceController : NPCController
{
	public GameObject _bulletPos;
	public GameObject _bullet;
	public int _bulletCount;
	
	protected GameObject[] _bulletObjects = null;
	protected int _bulletIndex = 0;
	
	protected void Awake()
	{
		_nID = 161;
		
		base.Awake();
	}
	
	protected void Start()
	{
		base.Start();
		
		if (_bullet)
		{
			// _bullet is replaced by a scene instance of the assigned prefab, and the pool below
			// is cloned from that instance.
			_bullet = (GameObject)Instantiate(_bullet);
			
			if (_bulletCount > 0)
			{
				// The pool size is fixed at _bulletCount; with 0 or less no pool is built and
				// GetNextObject returns null.
				_bulletObjects = new GameObject[_bulletCount];
				float SplatTimeLifeTime = 5.0f;
				
				// Spawn Bullet object
				for (int i = 0; i < _bulletCount; i++)
				{
					_bulletObjects[i] = (GameObject)Instantiate(_bullet);
					BulletScript _bulletScript = _bulletObjects[i].GetComponent<BulletScript>();
					_bulletScript.SetLifeTime(SplatTimeLifeTime);
					_bulletObjects[i].SetActive(false);
				}
			}
		}		
	}
	
	public GameObject GetNextObject()
	{
		if (_bulletCount < 1 || _bullet == null)
			return null;
		
		GameObject _bulletObject = null;
		// Scans at most _bulletCount slots from _bulletIndex and stops on the first inactive
		// bullet without advancing past it.
		for (int i = 0; i < _bulletCount; i++)
		{
			_bulletObject = _bulletObjects[_bulletIndex];
			
			if (!_bulletObject.activeSelf)
				break;
			
			_bulletIndex = (_bulletIndex + 1) % _bulletCount;
		}
		
		// Moves the cursor past the chosen slot: with 3 bullets, slot 1 active and slot 2
		// inactive, the scan stops at 2, the cursor becomes 0 and bullet 2 is returned.
		_bulletIndex = (_bulletIndex + 1) % _bulletCount;
		
		// Reached when every slot was active: the last scanned bullet is not returned and the shot
		// is skipped.
		if (_bulletObject.activeSelf)
		{
			Debug.LogWarning("Spawn of " + _bullet.name + " exceeds cache size of " + _bulletCount + "! Reusing already active object.", _bulletObject);
			return null;
		}
		
		return _bulletObject;
	}
	
	public void eventFire(int n)
	{
		GameObject _bulletObject = GetNextObject();
		
		// With no free bullet there is no sound, muzzle flash or shot.
		if(_bulletObject) 
		{
			AudioClip fireSound = Resources.Load("Sound/SWAT_Assaultrifle") as AudioClip;
			MonoSingleton<SoundMGR>.instance.PlayEFM(fireSound, _bulletPos.transform.position, 0.25f);

			GameObject effect = Resources.Load("Prefab/fx/eff_rifle_muzzle") as GameObject;
			GameObject effectClon = (GameObject)Instantiate(effect);
			effectClon.transform.position = _bulletPos.transform.position;
			effectClon.transform.rotation = transform.rotation;
			// The flash takes its world pose first and keeps it when attached, then follows
			// _bulletPos.
			effectClon.transform.parent = _bulletPos.transform;

			BulletScript _bulletScript = _bulletObject.GetComponent<BulletScript>();
			_bulletScript._player = this;
			
		
			// Damage is the Taskforce row's damage_1, with no level scaling here.
			_attackValue = CSVLoader<ZombieDamageTable>.instance.GetData()[(int)ZOMBIE_DAMAGE.Taskforce].damage_1;
		
			_bulletScript.SetDamage( _attackValue,false);
			_bulletObject.transform.position = _bulletPos.transform.position;
			_bulletObject.transform.rotation = transform.rotation;
			// Activated last, after owner, damage and pose are set; this also marks the slot as
			// taken for GetNextObject.
			_bulletObject.SetActive(true);
			
			
		}
	}
	
	/// <summary>
	/// Same death sequence as Dead, including the item drop, but without kill credit or statistics.
	/// </summary>
	public override IEnumerator RunDisappear()
	{
		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = (GameObject)Instantiate(effect);
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);
		
		yield return null;
		
		if(_weaponObject)
			_weaponObject.SetActive(false);
		
		_animator.SetBool (_deadFlag, true);
		_navMesh.enabled = false; 
		_controller.enabled = false;
		
		while(true)
		{
			AnimatorStateInfo nextState = ((Animator) _animator).GetNextAnimatorStateInfo((int) 0); 	
			
			if( nextState.IsTag("END") ) 
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}

			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while(true)
		{		
			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				ItemDropp();

				float fEffectTime = 0.0f;

				while(fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;

					foreach(Renderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}

					yield return null;
				}
				
				_animator.SetBool (_deadFlag, false);

				foreach(Renderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0.0f);
				}
				
				gameObject.SetActive(false);

				break;
			}
			
			yield return null;
		}
	}

	public override IEnumerator Dead()
	{
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_48]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_KILL]++;

		if( !_IsEventNPC )
		{
			MainLogic.instance.AddKill(gameObject, _score);
		}

		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = (GameObject)Instantiate(effect);
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);

		yield return null;
		
		if(_weaponObject)
			_weaponObject.SetActive(false);

		_animator.SetBool(_deadFlag, true);
		_navMesh.enabled = false; 
		_controller.enabled = false;
		
		while(true)
		{
			AnimatorStateInfo nextState = ((Animator) _animator).GetNextAnimatorStateInfo((int) 0); 	
			
			if( nextState.IsTag("END") ) 
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}

			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while(true)
		{		
			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				ItemDropp();
				
				float fEffectTime = 0.0f;
				
				while(fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach(Renderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag, false);
				
				foreach(Renderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0.0f);
				}
				
				gameObject.SetActive(false);
				
				break;
			}
			
			yield return null;
		}
	}
}
