/*
 * Gives the zombie dog its two exit sequences on top of the shared NPC behaviour. Both hide the
 * weapon, turn off movement and wait for the death animation to reach its END state. They then
 * drop items and fade the skinned meshes through _HideValue over two seconds before deactivating
 * the object. Dead first reports the kill to MainLogic unless this is an event NPC, bumps the play
 * counters and spawns a blood effect, while RunDisappear skips all of that.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// 일반 늑대 좀비
public class ZombieDogController : NPCController
{
	public override IEnumerator RunDisappear()
	{
		if (_weaponObject)
		{
			_weaponObject.SetActive(false);
		}

		_animator.SetBool(_deadFlag, true);

		_navMesh.enabled = false;
		_controller.enabled = false;

		// There are two waits: first until the next animator state carries the END tag, then until
		// the current END state has played to normalizedTime 1.
		while (true)
		{
			AnimatorStateInfo state = _animator.GetNextAnimatorStateInfo(0);
			if (state.IsTag("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while (true)
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);

			if (_info.IsTag("END") && _info.normalizedTime >= 1)
			{
				/// DROP
				ItemDropp();
				float fEffectTime = 0f;
				// fEffectTime rises by frame time from 0 to just past 2, so _HideValue climbs the
				// same way before being reset to 0.
				while (fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach (SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;

				}

				_animator.SetBool(_deadFlag, false);

				foreach (SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0f);
				}

				gameObject.SetActive(false);

				break;
			}

			yield return null;
		}
	}

	public override IEnumerator Dead()
	{
		if (_IsEventNPC == false)
		{
			/// ADD KILL DATA
			MonoSingleton<MainLogic>.instance.AddKill(gameObject, _score);
		}

		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[44]++;   /// nDogCountKill

		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[11]++;    /// nAllCountKill

		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);

		yield return null;

		if (_weaponObject)
		{
			_weaponObject.SetActive(false);
		}

		_animator.SetBool(_deadFlag, true);

		_navMesh.enabled = false;
		_controller.enabled = false;

		while (true)
		{
			AnimatorStateInfo state = _animator.GetNextAnimatorStateInfo(0);
			if (state.IsTag("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while (true)
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);

			if (_info.IsTag("END") && _info.normalizedTime >= 1)
			{
				/// DROP
				ItemDropp();
				float fEffectTime = 0f;
				while (fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach (SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;

				}

				_animator.SetBool(_deadFlag, false);

				foreach (SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0f);
				}

				// The object is deactivated rather than destroyed, so its components and pooled
				// state survive.
				gameObject.SetActive(false);

				break;
			}

			yield return null;
		}
	}


}
