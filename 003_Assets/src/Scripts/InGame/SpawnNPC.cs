/*
 * Hides the area's mesh and its NPCs at start; when a Player-tagged collider enters, it sets each
 * NPC's level, activates them, then disables the area.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour
{
	public float _waitTime;
	public int _orderNum;
}

public class SpawnNPCArea : MonoBehaviour
{
	public GameObject[] arrNPC;
	public int NPC_Level = 1;

	void Start()
	{
		GetComponent<MeshRenderer>().enabled = false;
		foreach(GameObject o in arrNPC)
		{
			o.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider trigger)
	{
		if(trigger.gameObject.CompareTag("Player"))
		{
			foreach(GameObject o in arrNPC)
			{
				o.GetComponent<CharController>().level = NPC_Level;
				o.SetActive(true);
			}
			
			// Deactivating the area stops further trigger calls, so the NPCs spawn only once.
			gameObject.SetActive(false);
		}
	}
}
