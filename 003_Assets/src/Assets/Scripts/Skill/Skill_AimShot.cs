/*
 * Temporarily turns the owner's main weapon into a longer-range skill weapon and fires single
 * shots with a random spread. RunSkill swaps in a different bullet prefab, sets range 7 and the
 * skill flag, and starts the countdown from the table duration. Update counts down, cuts it short
 * if the owner dies, and on expiry stops any pending shot and restores the default bullet and
 * range 4.5. Attack starts one Shot coroutine at a time; Shot clears the _runAttack guard after
 * firing, and StopAttack clears it when cancelling.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_AimShot : SkillObject
{
	// 스킬이 실행중인지
	protected bool _runAttack = false;
	/// <summary>
	/// Looked up in Start; RunSkill, Update and Shot use it without a null check.
	/// </summary>
	private AttackAnimation _attackInfo;
	private System.Random _seed;
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_attackInfo = _gameObject.GetComponent<AttackAnimation>();
	}
	
	void Awake()
	{
		_uID = 301;

		InitData();

		// Seeded with Time.time truncated to whole seconds, e.g. 12.7 becomes 12.
		_seed = new System.Random((int)Time.time);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_runningTime > 0)
		{
			_runningTime -= Time.deltaTime;

			if(_gameObject.GetComponent<CharController>().IsDead() == true)
			{
				_runningTime = 0.0f;
			}

			// Reached once per activation, on the frame the countdown crosses zero or right after
			// a death forced it to zero.
			if(_runningTime <= 0.0f)
			{
				_runningTime = 0.0f;
				_runAttack = false;
				StopCoroutine("Shot");
				
				GameObject ObjBullet = Resources.Load("Prefab/BulletPref") as GameObject;
				
				_attackInfo.GetMainWeapon().SetRange(4.5f);
				_attackInfo.GetMainWeapon()._bullet = ObjBullet;
				_attackInfo.GetMainWeapon().ResetBullet();
				_attackInfo.GetMainWeapon()._IsSkill = false;
			}
		}
	}
	
	public override void RunSkill()
	{
		base.RunSkill();

		_runningTime = _fDurationTime;

		GameObject ObjBullet = Resources.Load("Prefab/bulletpref_swat") as GameObject;
		
		_attackInfo.GetMainWeapon().SetRange(7.0f);
		_attackInfo.GetMainWeapon()._bullet = ObjBullet;
		_attackInfo.GetMainWeapon().ResetBullet();
		_attackInfo.GetMainWeapon()._IsSkill = true;          

		_type = 1;
		GameObject sw = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_swat");
		sw.transform.parent = _attackInfo.gameObject.transform;
		sw.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}
	

	
	public override void Attack()
	{
		// 이전 발사가 끝나지 않았다면 스킵.
		if(_runAttack == true)
			return;
		
		_runAttack = true;
		
		StartCoroutine("Shot");
	}
	
	public override void StopAttack()
	{
		if(_runAttack == true)
		{
			StopCoroutine("Shot");
			_runAttack = false;
		}
	}
	
	IEnumerator Shot()
	{
		yield return new WaitForSeconds(0.05f);

		// Next(0, 30) yields 0 to 29, so after subtracting 15 the spread runs from -15 to 14; e.g.
		// 20 gives 5, then 5 * 3.14 / 180 ≈ 0.087, which is passed as the RotateAround angle.
		float fAngle = (float)_seed.Next(0, 30);
		fAngle -= 15.0f;
		fAngle = fAngle * 3.14f / 180.0f;

		// This temporary object only composes the rotated aim and is destroyed right after the
		// shot.
		GameObject kShotTran = new GameObject();
		kShotTran.transform.localPosition = _attackInfo.transform.localPosition;
		kShotTran.transform.localRotation = _attackInfo.transform.localRotation;
		kShotTran.transform.RotateAround(kShotTran.transform.localPosition, Vector3.up, fAngle);

		// 발사시킴
		_attackInfo.GetMainWeapon().Attack(kShotTran.transform.rotation, 100.0f, 0, _nAmount);

		GameObject.Destroy(kShotTran);

		// Clearing the guard lets the next Attack start another shot, so at most one shot is
		// pending at a time.
		_runAttack = false;

		yield return null;
	}
}
