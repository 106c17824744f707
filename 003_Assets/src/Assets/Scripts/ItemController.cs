/*
 * Drives a pickup item lying in the scene. It counts down a 10-second lifetime, blinks during the
 * last 4 seconds, and is removed through its AutoDestuctProp when time runs out or when the
 * Player-tagged object comes within that player's item range. On pickup, _eType selects the
 * effect: bucks through MainLogic, or healing and timed buff coroutines on each ally from
 * MainLogic.GetPlayers whose PlayerController reports neither IsDead nor IsStand, or handing the
 * type's number to MainLogic.AddItem. OnEnable resets the timer and blink state, so an object that
 * is enabled again starts a fresh countdown.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class ItemController : MonoBehaviour
{	
	/// <summary>
	/// Values are numbered from 0 in declaration order, e.g. E_ITEM_Z_BLOCK_SEE is 8 and
	/// E_ITEM_Z_LIMITED_ZOMBIE is 11. These numbers are passed to MainLogic.AddItem, so inserting a
	/// member shifts them.
	/// </summary>
	public enum E_ITEM_TYPE
	{
		E_ITEM_NONE = 0,
		E_ITEM_Z_DOLLAR,
		E_ITEM_Z_DOLLARS,
		E_ITEM_Z_BANDAGE,
		E_ITEM_Z_BLOOD_BAG,
		E_ITEM_Z_ADRENALINE,
		E_ITEM_Z_ASPIRIN,
		E_ITEM_Z_ENERGY_DRINK,
		E_ITEM_Z_BLOCK_SEE,
		E_ITEM_Z_LIMITED_MOVE,
		E_ITEM_Z_LIMITED_SKILL,
		E_ITEM_Z_LIMITED_ZOMBIE,
		E_ITEM_Z_REVIVAL,
		E_ITEM_Z_BOMB,
		E_ITEM_Z_SPEEDUP,
		E_ITEM_Z_SHEILD,
		E_ITEM_Z_EXPUP,
		E_ITEM_Z_MONEYUP,
	}
	
	/// <summary>
	/// Types with no case in Update's switch, such as E_ITEM_Z_REVIVAL, have no effect on pickup,
	/// but the item is still removed.
	/// </summary>
	public E_ITEM_TYPE _eType;
	
	/// <summary>
	/// Seconds left before removal, reset to 10 in both Start and OnEnable.
	/// </summary>
	private float _lifeTime = 10f;
	private GameObject _player;
	public GameObject _AlphaObject;
	
	/// <summary>
	/// Scale restored after each hidden phase of a blink.
	/// </summary>
	private Vector3 _Scale;
	private AutoDestuctProp _AutoDestuct;
	/// <summary>
	/// True while no blink coroutine is running. startTwingkle clears it, and SetTwingkleItem sets
	/// it again once its cycle ends.
	/// </summary>
	private bool _IsTwingkle = true;
	/// <summary>
	/// Scale captured in Start, used by OnEnable to restore _Scale on later enables.
	/// </summary>
	private Vector3 _CurScale;
	
	// Use this for initialization
	void Start()
	{
		_IsTwingkle = true;
		_lifeTime = 10f;
		// Unity runs OnEnable before the first Start, while _CurScale is still zero, so Start
		// reads both scales from the transform afterward.
		_Scale = transform.localScale;
		_CurScale = transform.localScale;
		_AutoDestuct = GetComponent<AutoDestuctProp>();
	}
	
	void OnEnable()
	{
		_IsTwingkle = true;
		_lifeTime = 10f;
		_Scale = _CurScale;
		_AutoDestuct = GetComponent<AutoDestuctProp>();
	}
	
	// Update is called once per frame
	void Update()
	{
		_lifeTime -= Time.deltaTime;
		if(_lifeTime < 0f)
		{
			// Returns right after removal so no pickup check runs for an expired item.
			_AutoDestuct.Remove();
			return;
		} else if(_lifeTime <= 4f && _lifeTime > 2f) {
			// From 4 down to 2 seconds left, each blink cycle takes 0.5 s (0.25 s hidden, 0.25 s
			// shown).
			startTwingkle(0.25f);
		} else if(_lifeTime <= 2f && _lifeTime > 0f){
			// In the last 2 seconds the cycle shortens to 0.1 s, so the item flickers faster.
			startTwingkle(0.05f);
		}
		
		// Pickup needs the Player-tagged object, a non-empty player list and a distance below the
		// range that player's PCController reports; all are re-read every frame.
		_player = GameObject.FindGameObjectWithTag("Player");
		GameObject[] allies = MainLogic.instance.GetPlayers();
		if(_player && allies != null && allies.Length > 0 && Vector3.Distance(_player.transform.position, transform.position) < _player.GetComponent<PCController>().GetItemgetRange())
		{
			switch(_eType)
			{
			case E_ITEM_TYPE.E_ITEM_Z_DOLLAR:
				// E_ITEM_Z_DOLLAR adds 1 buck and E_ITEM_Z_DOLLARS adds 10, each with a floating
				// text at the item's position.
				MainLogic.instance.AddBucksNum(transform.position, "+1 Bucks");
				MainLogic.instance.AddDollar(1);
				break;
			case E_ITEM_TYPE.E_ITEM_Z_DOLLARS:
				MainLogic.instance.AddBucksNum(transform.position, "+10 Bucks");
				MainLogic.instance.AddDollar(10);
				break;
			case E_ITEM_TYPE.E_ITEM_Z_BANDAGE:
				// + 25%
				MainLogic.instance.AddItemEffect(transform.position, "HP UP");
				float energy = 0.0f;
				float maxEnergy = 0.0f;
				// Allies that are null, have no PlayerController, are dead or report IsStand get
				// neither the effect nor the heal.
				foreach(GameObject ally in allies)
				{
					if(ally)
					{
						PlayerController playerCon = ally.GetComponent<PlayerController>();
						if((playerCon) && (!playerCon.IsDead() && !playerCon.IsStand()))
						{
							GameObject effect = EffectPoolManager.instance.Instantiate("eff_heal_bandage");
							effect.transform.parent = ally.transform;
							effect.transform.localPosition = new Vector3(0,0.1f,0);
							effect.transform.localScale = Vector3.one;
							if(ally.GetComponent<PCController>() != null)
							{
								effect = EffectPoolManager.instance.Instantiate("eff_heal_top");
								effect.transform.parent = ally.transform;
								effect.transform.localPosition = new Vector3(0,2.5f,0);
								effect.transform.localScale = Vector3.one;
							}
							maxEnergy = playerCon.GetMaxEnergy();
							// Heals 25% of max plus the picking player's _AdditionHeal percent of
							// max, capped at max. For example, max 200, current 100 and
							// _AdditionHeal 10 give 100 + 50 + 20 = 170, while current 180 would
							// give 250, which is capped to 200.
							energy = (playerCon.GetEnergy() + (maxEnergy * 0.25f)) + (maxEnergy * _player.GetComponent<PCController>()._AdditionHeal * 0.01f);
							if(energy > maxEnergy)
							{
								energy = maxEnergy;
							}
							playerCon.SetEnergy(energy);
						}
					}
				}
				break;
			case E_ITEM_TYPE.E_ITEM_Z_BLOOD_BAG:
				//HealHP +50%
				MainLogic.instance.AddItemEffect(transform.position, "HP UP");
				float tenergy = 0.0f;
				float tmaxEnergy = 0.0f;
				foreach(GameObject ally in allies)
				{
					if(ally)
					{
						PlayerController playerCon = ally.GetComponent<PlayerController>();
						if((playerCon) && (!playerCon.IsDead() && !playerCon.IsStand()))
						{
							GameObject effect = EffectPoolManager.instance.Instantiate("eff_heal_bloodbag");
							effect.transform.parent = ally.transform;
							effect.transform.localPosition = new Vector3(0,0.1f,0);
							effect.transform.localScale = Vector3.one;
							if(ally.GetComponent<PCController>() != null)
							{
								effect = EffectPoolManager.instance.Instantiate("eff_heal_top");
								effect.transform.parent = ally.transform;
								effect.transform.localPosition = new Vector3(0,2.5f,0);
								effect.transform.localScale = Vector3.one;
							}
							tmaxEnergy = playerCon.GetMaxEnergy();
							// Heals 50% of max with no bonus, e.g. max 200 and current 150 give
							// 250, which is capped to 200.
							tenergy = playerCon.GetEnergy() + (tmaxEnergy * 0.5f);
							if(tenergy > tmaxEnergy)
							{
								tenergy = tmaxEnergy;
							}
							playerCon.SetEnergy(tenergy);
						}
					}
				}
				break;
			case E_ITEM_TYPE.E_ITEM_Z_ASPIRIN:
				//Damage Reduction Complete
				MainLogic.instance.AddItemEffect(transform.position, "DEF UP");
				foreach(GameObject ally in allies)
				{
					if(ally)
					{
						PlayerController playerCon = ally.GetComponent<PlayerController>();
						if((playerCon) && (!playerCon.IsDead() && !playerCon.IsStand()))
						{
							if(ally.GetComponent<PCController>() != null)
							{
								GameObject effect = EffectPoolManager.instance.Instantiate("eff_aspirin_top");
								effect.transform.parent = ally.transform;
								effect.transform.localPosition = new Vector3(0,2.5f,0);
								effect.transform.localScale = Vector3.one;
							}
							// StartCoroutine by name passes 5f to a method named NoDamegeMode on
							// the ally's PlayerController. ROF_UP and FeverMode below are started
							// the same way, so those names must stay in step with that class.
							playerCon.StartCoroutine("NoDamegeMode", 5f);
						}
					}
				}
				break;
			case E_ITEM_TYPE.E_ITEM_Z_ADRENALINE:
				//Attack Speed Faster Adrenalin Pill
				MainLogic.instance.AddItemEffect(transform.position, "ATK UP");
				foreach(GameObject ally in allies)
				{
					if(ally)
					{
						PlayerController playerCon = ally.GetComponent<PlayerController>();
						if((playerCon) && (!playerCon.IsDead() && !playerCon.IsStand()))
						{
							if(ally.GetComponent<PCController>() != null)
							{
								GameObject effect = EffectPoolManager.instance.Instantiate("eff_adrenalin_pill_top");
								effect.transform.parent = ally.transform;
								effect.transform.localPosition = new Vector3(0,2.5f,0);
								effect.transform.localScale = Vector3.one;
							}
							playerCon.StartCoroutine("ROF_UP", 5f);
						}
					}
				}
				break;
			case E_ITEM_TYPE.E_ITEM_Z_ENERGY_DRINK:
				//Attack Power Up
				MainLogic.instance.AddItemEffect(transform.position, "ATK UP");
				foreach(GameObject ally in allies)
				{
					if(ally)
					{
						PlayerController playerCon = ally.GetComponent<PlayerController>();
						if((playerCon) && (!playerCon.IsDead() && !playerCon.IsStand()))
						{
							// Unlike the other buffs, the energy drink attaches no effect object.
							playerCon.StartCoroutine("FeverMode", 5f);
						}
					}
				}
				break;
			case E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE:
			case E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE:
			case E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL:
			case E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE:
				{
					// Passes the enum's number, e.g. 9 for E_ITEM_Z_LIMITED_MOVE, to
					// MainLogic.AddItem.
					MainLogic.instance.AddItem((int)_eType);
				
				break;
				}
			}
			// Reached for every type, so any pickup consumes the item.
			_AutoDestuct.Remove();
		}
	}
	
	/// <summary>
	/// Hides the item, shows it again, then waits once more before re-arming, so a new blink can
	/// start only after a full cycle of twice the given time.
	/// </summary>
	private IEnumerator SetTwingkleItem(float time)
	{
		transform.localScale = Vector3.zero;
		yield return new WaitForSeconds(time);
		transform.localScale = _Scale;
		yield return new WaitForSeconds(time);
		_IsTwingkle = true;
	}
	
	/// <summary>
	/// Called every frame inside the blink window; the flag keeps to one running blink coroutine at
	/// a time.
	/// </summary>
	private void startTwingkle(float time)
	{
		if(_IsTwingkle)
		{
			_IsTwingkle = false;
			StartCoroutine("SetTwingkleItem", time);
		}
	}
}
