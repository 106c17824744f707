/*
 * While the skill runs, the main weapon of the character's AttackAnimation uses a different bullet
 * prefab and a 5.0 range, and each Attack fires a fan of shots. RunSkill sets the timer from
 * _fDurationTime and swaps the weapon's bullet and range. Update counts the timer down, cutting it
 * to zero if the character dies. When the timer expires, Update restores the 4.5 range and the
 * default bullet prefab. Attack and StopAttack use _runAttack to keep a single Shot coroutine
 * running at a time.
 */
using UnityEngine;
using System.Collections;

public class Skill_SprayShot : SkillObject {

	/// <summary>
	/// True while a Shot volley is in progress. It is cleared by the coroutine when it finishes, by
	/// StopAttack, or when the skill times out.
	/// </summary>
	protected bool	_runAttack = false;
                     AttackAnimation _attackInfo;

	// Use this for initialization
	new void Start () {
		base.Start();
		_attackInfo = _gameObject.GetComponent<AttackAnimation>();

	}

	void	Awake(){
		_uID = 321;
		InitData();
	}

	// Update is called once per frame
	void Update () {

		if(_runningTime > 0.0f)
		{
			_runningTime -= Time.deltaTime;
			if(_gameObject.GetComponent<CharController>().IsDead())
			{
				_runningTime = 0.0f;
			}

			if(_runningTime <= 0.0f)
			{
				_runningTime = 0.0f;
				_runAttack = false;
				// Stopping the coroutine by its name works only because Attack started it with the
				// string name.
				StopCoroutine("Shot");

				GameObject obj = Resources.Load("Prefab/BulletPref") as GameObject;
				_attackInfo.GetMainWeapon().SetRange ( 4.5f );
				_attackInfo.GetMainWeapon()._bullet = obj;
				_attackInfo.GetMainWeapon().ResetBullet();
				_attackInfo.GetMainWeapon()._IsSkill = false;
			}
		}
	}

	public override void 		RunSkill(){
		base.RunSkill();
		_runningTime = _fDurationTime;
		_type = 1;
		//reload items
		GameObject obj = Resources.Load("Prefab/bulletpref_police") as GameObject;
		_attackInfo.GetMainWeapon().SetRange ( 5.0f );
		_attackInfo.GetMainWeapon()._bullet = obj;
		_attackInfo.GetMainWeapon().ResetBullet();
		_attackInfo.GetMainWeapon()._IsSkill = true;

		GameObject eff = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_police_new");
		eff.transform.parent = _attackInfo.gameObject.transform;
		eff.transform.localPosition = new Vector3(0, 2.84f, 0);
	}

	public override void 		Attack(){
		if(!_runAttack)
		{
			_runAttack = true;
			StartCoroutine("Shot");
		}
	}

	public override void		StopAttack(){
		if(_runAttack)
		{
			StopCoroutine("Shot");
			_runAttack = false;
		}
	}


	IEnumerator	Shot(){
		yield return new WaitForSeconds(0.05f);
		GameObject kShotTran = new GameObject();
		float fAngle = -30.0f;
		// The angles -30, -20 and so on up to 30 give seven shots, 10 degrees apart, centred on
		// the character's facing.
		while( fAngle <= 30)
		{
			kShotTran.transform.localPosition = _attackInfo.transform.localPosition;
			kShotTran.transform.localRotation = _attackInfo.transform.localRotation;
			// The helper turns about the vertical axis through its own position, so the rotation
			// passed to Attack is the character's facing plus fAngle.
			kShotTran.transform.RotateAround ( kShotTran.transform.localPosition, Vector3.up , fAngle );
			_attackInfo.GetMainWeapon().Attack( kShotTran.transform.rotation, 100.0f, 0, _nAmount);
			fAngle += 10;
		}
		// The helper object is created once for each volley and is destroyed after the fan is
		// fired.
		Destroy(kShotTran);
		_runAttack = false;
		yield return null;
	}
}
