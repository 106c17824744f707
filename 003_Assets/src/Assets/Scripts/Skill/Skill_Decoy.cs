/*
 * Spawns a decoy at the owner's position and facing, with a cast effect on the owner and a plumber
 * effect on the decoy. RunSkill copies the table duration into DecoyLifetime before starting Shot,
 * which hands it to the decoy's DecoyController. The nav agent is disabled on the prefab before
 * instantiating and re-enabled on the copy, which is then sent a short step forward.
 */
using UnityEngine;
using System.Collections;

public class Skill_Decoy : SkillObject
{
	public float DecoyLifetime;

	void Awake()
	{
		_uID 	= 461;

		InitData();
	}
	void Start()
	{
		base.Start();
	}

	public override void RunSkill()
	{
		base.RunSkill();
		DecoyLifetime = _fDurationTime;
		StartCoroutine(Shot());
	}
	
	IEnumerator Shot()
	{
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_plumber_cast");
		effectClon.transform.position = Vector3.zero;
		effectClon.transform.parent = _gameObject.transform;
		effectClon.transform.localPosition = new Vector3(0.0f, 2.84f, 0.0f);
		
		// Create a new decoy and spawn it
		GameObject decoy = Resources.Load("Prefab/prob/decoy") as GameObject;
		
		// Disabling the agent on the prefab carries over to the copy, so the copy's agent is off
		// while it is moved into place.
		UnityEngine.NavMeshAgent agent = decoy.GetComponent<UnityEngine.NavMeshAgent>();

		if(agent != null)
		{
			agent.enabled = false;
		}

		GameObject decoyClon = MonoBehaviour.Instantiate(decoy) as GameObject;

		decoyClon.transform.position 	= _gameObject.transform.position;
		decoyClon.transform.rotation 	= _gameObject.transform.rotation;
		
		agent = decoyClon.GetComponent<UnityEngine.NavMeshAgent>();
		if(agent != null)
		{
			agent.enabled = true;
			// The destination is 0.1 units from the owner's position along this skill object's
			// forward.
			agent.SetDestination(_gameObject.transform.position + base.gameObject.transform.forward*0.1f);
		}

		// The decoy prefab must carry a DecoyController.
		decoyClon.GetComponent<DecoyController>()._lifeTime = DecoyLifetime;

		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_skill_plumber");
		
		if(effectClon == null)
		{
			GameObject effect = Resources.Load("Prefab/fx/eff_skill_plumber") as GameObject;
			effectClon = MonoBehaviour.Instantiate(effect) as GameObject;
		}
		
		effectClon.transform.parent = decoyClon.transform;
		effectClon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		yield break;
	}
}
