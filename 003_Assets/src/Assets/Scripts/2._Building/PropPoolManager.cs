/*
 * Singleton that pools props the same way effects are pooled: one pool per registered prefab is
 * built in Awake. Instantiate pops a prop, moves it to the origin and activates it. Remove
 * detaches and deactivates the prop, then pushes it back. Each prefab's type chooses the Resources
 * folder it is loaded from. Breakable props also get an AutoBreakableDestruct component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropPoolManager : MonoSingleton<PropPoolManager> {
	
	PropPool<GameObject> Prop_pool;
	public GameObject[] Register_Prop_List;
	
	public enum PROPTYPE
	{
		ITEM,
		BREAKABLE,
		PROP,
		WEAPON
	};
	
	
	
	public PropPoolManager.PROPTYPE[] Register_Prop_Type; 
	/// <summary>
	/// Register_Prop_Type and this array are read by the same index as Register_Prop_List, so both
	/// must be at least as long as that list.
	/// </summary>
	public int[] Register_Prop_List_Num;
	
	List<GameObject> Props;
	List<GameObject> Prop_Remove_List;
	
	// Use this for initialization
	void Awake () 
	{
		
		Prop_pool = new PropPool<GameObject> ();
		for(int i = 0; i < Register_Prop_List.Length ; i++)
		{
			int index = i;
			Prop_pool.CreateObjectPool((short)Register_Prop_List_Num[i], Register_Prop_List[i].name,()=>
			{
				string propPath = string.Empty;
				
				// Example: a BREAKABLE prefab named X is loaded from Prefab/prob/Breakable/X.
				switch(Register_Prop_Type[index])
				{
				case PropPoolManager.PROPTYPE.BREAKABLE : propPath = "Prefab/prob/Breakable/"; break;
				case PropPoolManager.PROPTYPE.ITEM : propPath = "Prefab/item/"; break;
				case PropPoolManager.PROPTYPE.PROP : propPath = "Prefab/prop/"; break;
				case PropPoolManager.PROPTYPE.WEAPON : propPath = "Prefab/weapon/"; break;
				}
				
				propPath = string.Format("{0}{1}", propPath, Register_Prop_List[index].name);
				GameObject propObj = Resources.Load(propPath) as GameObject;
				
				GameObject propClon = GameObject.Instantiate(propObj, new Vector3(0,0,0), propObj.transform.rotation) as GameObject;
				
				if(Register_Prop_Type[index] == PropPoolManager.PROPTYPE.BREAKABLE)
				{
					propClon.AddComponent<AutoBreakableDestruct>();
				}
				
				propClon.name = Register_Prop_List[index].name;
				// Every clone gets AutoDestuctProp so it can return itself to this pool by name.
				propClon.AddComponent<AutoDestuctProp>();
				propClon.SetActive(false);
				
				return propClon;
			});
		}
		
		Props = new List<GameObject> ();
		Prop_Remove_List =  new List<GameObject> ();
	}
	
	/// <summary>
	/// The argument is the prop pool key, which is the registered prefab name.
	/// </summary>
	public GameObject Instantiate(string effectname)
	{
		GameObject rProp = Prop_pool.pop (effectname);
		rProp.transform.position = Vector3.zero;
		
		rProp.SetActive(true);
		
		Props.Add (rProp);
		
		return rProp;
	}
	
	public void Remove(GameObject obj,string name)
	{
 		obj.gameObject.transform.parent = null;
		obj.SetActive (false);
		Prop_Remove_List.Add (obj);
		
		Prop_pool.push (obj, name);
		
		ClearRemoveList ();
	}
	
	public void ClearRemoveList()
	{	
		if (Prop_Remove_List.Count > 0) 
		{
			Prop_Remove_List.ForEach (obj =>
  			{
				Props.Remove(obj);
  			});
			Prop_Remove_List.Clear();
		}
	}
}
