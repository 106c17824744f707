/*
 * Runs a breakable prop: it glows when a player is near, takes damage, and once its hit points
 * fall below zero swaps itself for an explosion effect and a pooled broken model. Each LateUpdate
 * measures player distance and, while the glow is on, pulses the material's rim power. Hit sets
 * the one-way broken flag and starts the Broken coroutine, and after that further hits are
 * refused. ItemDrop picks a random item from a weighted table for the current mission type and
 * spawns its prefab at the prop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ProbController : MonoBehaviour  {
	
	public enum E_PROB_TYPE : int
	{
		E_PROP_STORAGE = 0,
		E_PROP_PACK,
		E_PROP_BARREL,
	};
	
	public enum E_PROB_USETYPE : int
	{
		E_PROB_TARGET	= 0,
		E_PROB_DEFENCE,
		E_PROB_ATTACKABLE,
		E_PROB_ITEM,
		E_PROB_BLOCK,
	};
	
	public float _HP = 200.0f;
	protected bool _IsBroken = false;
	public E_PROB_TYPE _pType = E_PROB_TYPE.E_PROP_BARREL;
	public E_PROB_USETYPE _pUseType = E_PROB_USETYPE.E_PROB_ATTACKABLE;
	/// <summary>
	/// Cached in Start; LateUpdate, Broken and ItemDrop read it, so they depend on Start having
	/// run.
	/// </summary>
	protected Transform _transform;
	
	
	//For Ang Object Type
	bool _IsUp = false;
	/// <summary>
	/// Rim power pulses between 0.5 and 8; at 20 units per second one sweep takes 7.5 / 20 = 0.375
	/// s.
	/// </summary>
	float RimPower = 8.0f;
	float ChangeSpeed = 20.0f;
	bool _IsTwinkle = false;
	
	Color Twinkle = new Color(1.0f, 0.5f, 0.0f , 0.0f);
	Color NoTwinkle = new Color(0.0f,0.0f, 0.0f, 0.0f);
	GameObject[] Player;
	
	// Use this for initialization
	void Start () {
		
		_transform = transform; 
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// The search repeats every frame, and the distance ignores height, using only x and z.
		Player = GameObject.FindGameObjectsWithTag("Player");
		
		// Each player in turn sets or clears the flag, so the value left after the loop comes from
		// the last player checked. With no players, the glow state stays as it was.
		foreach( GameObject go in Player){
			if(Vector2.Distance(new Vector2(go.transform.position.x,go.transform.position.z),
													new Vector2(_transform. position.x,_transform.position.z)) < 8.0f){
			_IsTwinkle  = true;
			renderer.material.SetColor("_RimColor",Twinkle);
			}else{
			_IsTwinkle = false;
			RimPower = 8.0f;
			renderer.material.SetFloat("_RimPower",RimPower);
			renderer.material.SetColor("_RimColor",NoTwinkle);
			}
		}
		
		
		if(_IsTwinkle)
			StartTwinkle();
	}
	
	void StartTwinkle(){
		
		
		if(_IsUp)
			RimPower += Time.deltaTime * ChangeSpeed;
		else
			RimPower -= Time.deltaTime * ChangeSpeed;
		
		// The bound is checked after the step, so power can pass 8 or drop under 0.5 a little
		// before the direction flips.
		if(RimPower >= 8.0f){
			_IsUp = false;
		}else if(RimPower <= 0.5f){
			_IsUp = true;
		}
		
		renderer.material.SetFloat("_RimPower",RimPower);
		
	}
	public bool Hit(float fDamege, float fDelay, bool bCritical)
	{
		if( _IsBroken ) 
		{
			// 파괴된 오브젝트다.
			return false;
		}
		
		_HP -= fDamege;
		// The test is strictly below zero: with 200 HP a single hit of 200 leaves 0 and the prop
		// stays whole, and the next hit breaks it.
		if( _HP < 0 )
		{
			//터졌다~
			_IsBroken = true;
			StartCoroutine(Broken());
		}
		
		return true;
	}
	public IEnumerator Broken()
	{
		// Waits one frame before the explosion effect is spawned.
		yield return null;		
		GameObject effectClon = null;
		
		effectClon = EffectPoolManager.instance.Instantiate("eff_bomb");
		
		effectClon.transform.localPosition = _transform.position;
		
		
		
		gameObject.SetActive(false);
		
		
		
		
		GameObject brokenprob = null;
		// The prop type chooses which broken model name is popped from PropPoolManager.
		switch(_pType)
		{
		case ProbController.E_PROB_TYPE.E_PROP_BARREL: brokenprob = PropPoolManager.instance.Instantiate("Broken_Barrel"); break;
		case ProbController.E_PROB_TYPE.E_PROP_PACK: brokenprob = PropPoolManager.instance.Instantiate("Broken_Pack"); break;
		case ProbController.E_PROB_TYPE.E_PROP_STORAGE: brokenprob = PropPoolManager.instance.Instantiate("Broken_Storage"); break;
		}
		
		Vector3 temp_pos = _transform.position;
		// The broken model is placed 0.1 above the prop's position.
		temp_pos.y += 0.1f;
		brokenprob.transform.localPosition = temp_pos;
		
		
		GameObject[] temp_players = MonoSingleton<MainLogic>.instance.GetPlayers();
		foreach(GameObject player in temp_players)
		{
			if(player && player.GetComponent<CharController>().navMesh.enabled == true)
			{
				player.GetComponent<CharController>().navMesh.enabled = false;
			}
		}
		
		
		yield return new WaitForSeconds(1.5f);
		
		Destroy(gameObject);
	}
	public bool IsBroken()
	{
		return _IsBroken;
	}
	
	protected bool ItemDrop()
	{
		int prob = 100;
		// The integer overload's upper bound is exclusive, so prob runs from 0 to 99.
		prob = Random.Range(0, prob);
		ItemController.E_ITEM_TYPE itemtype = ItemController.E_ITEM_TYPE.E_ITEM_NONE;
		string prefabPath = "none";
		
		int tprob = 0;
		int gct = 0;
		
		// The weights add up: each entry covers the range above the previous running total up to
		// the new total. With weights 30 then 20, prob 1–30 picks the first entry, 31–50 picks the
		// second, and anything above the total drops nothing.
		foreach(KeyValuePair<ItemController.E_ITEM_TYPE, int> data  in CSVLoader<ItemDropTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMissionType()] )
		{
			gct = data.Value + tprob;
			
			if(prob <= gct && prob > tprob)
			{
				itemtype = data.Key;
				prefabPath = GetPrefabPath(itemtype);
				break;
			}
			
			tprob = gct;
		}
		
		if(itemtype != ItemController.E_ITEM_TYPE.E_ITEM_NONE && prefabPath != "none")
		{	
			GameObject itemPrefab = Resources.Load(prefabPath) as GameObject;
			GameObject itemClon = GameObject.Instantiate(itemPrefab) as GameObject;
			
			Vector3 vec = itemClon.transform.localPosition;
			// The prefab's own local position is used as an offset from the prop.
			itemClon.transform.position = _transform.position + vec;		
			
			
			return true;
		}
		
		return false;
	}

	private string GetPrefabPath(ItemController.E_ITEM_TYPE type)
	{
		// Types without a case return "none", which ItemDrop treats as no drop.
		string sPath = "none";
		
		switch(type)
		{
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_ASPIRIN	: sPath = "Prefab/item/item_aspirin"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_ADRENALINE	: sPath = "Prefab/item/item_adrenaline"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOOD_BAG	: sPath = "Prefab/item/item_bloodbag"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BANDAGE	: sPath = "Prefab/item/item_bandage"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLARS	: sPath = "Prefab/item/item_dollars"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLAR		: sPath = "Prefab/item/item_dollar"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE  : sPath = "Prefab/item/item_block_see"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE  : sPath = "Prefab/item/item_limited_move"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL  : sPath = "Prefab/item/item_limited_skill"; break;
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE  : sPath = "Prefab/item/item_recall_zombie"; break;
		}
		
		return sPath;
	}
}
