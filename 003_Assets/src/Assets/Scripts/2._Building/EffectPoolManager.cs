/*
 * Singleton that builds one pool per registered effect prefab in Awake and hands out pooled
 * particle effects. Instantiate pops an effect, moves it to the origin, activates it and plays it.
 * Remove stops, detaches and deactivates the effect, then pushes it back; AutoDestuctEffect calls
 * Remove once the particles have died. Prefab names serve as pool keys and also name each clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPoolManager : MonoSingleton<EffectPoolManager> {
	
	EffectPool<GameObject> Effect_pool;
	public GameObject[] Register_Effect_List;
	/// <summary>
	/// Batch size for each prefab, read by the same index as Register_Effect_List and cast to
	/// short.
	/// </summary>
	public int[] Register_Effect_List_Num;
	
	List<GameObject> Effects;
	List<GameObject> Effect_Remove_List;
	
	// Use this for initialization
	void Awake () 
	{
		Effect_pool = new EffectPool<GameObject> ();
		for(int i = 0; i < Register_Effect_List.Length ; i++)
		{
			// Copied so that each factory lambda captures its own index instead of the shared loop
			// variable.
			int index = i;
			Effect_pool.CreateObjectPool((short)Register_Effect_List_Num[i], Register_Effect_List[i].name,()=>
			{
				// Loads by name from Resources under Prefab/fx, so each registered prefab's name
				// must match an asset there.
				string effectPath = string.Format("Prefab/fx/{0}", Register_Effect_List[index].name);
				GameObject effectObj = Resources.Load(effectPath) as GameObject;
				
				GameObject effectClon = GameObject.Instantiate(effectObj, new Vector3(0,0,0), effectObj.transform.rotation) as GameObject;
				effectClon.name = Register_Effect_List[index].name;
				effectClon.AddComponent<AutoDestuctEffect>();
				effectClon.GetComponent<ParticleSystem>().Stop();
				effectClon.SetActive(false);
				
				return effectClon;
			});
		}
		
		Effects = new List<GameObject> ();
		Effect_Remove_List =  new List<GameObject> ();
	}
	
	public GameObject Instantiate(string effectname)
	{
		GameObject rEffect = Effect_pool.pop (effectname);
		rEffect.transform.position = Vector3.zero;
		
		rEffect.SetActive(true);
		rEffect.GetComponent<ParticleSystem>().Play();
		
		Effects.Add (rEffect);
		
		return rEffect;
	}
	
	public void Remove(GameObject obj, string name)
	{
		obj.gameObject.GetComponent<ParticleSystem>().Stop();
		obj.gameObject.transform.parent = null;
		obj.SetActive (false);
		Effect_Remove_List.Add (obj);
		
		Effect_pool.push (obj, name);
		
		ClearRemoveList ();
	}
	
	public void ClearRemoveList()
	{	
		if (Effect_Remove_List.Count > 0) 
		{
			Effect_Remove_List.ForEach (obj =>
  			{
				Effects.Remove(obj);
  			});
			Effect_Remove_List.Clear();
		}
	}
}
