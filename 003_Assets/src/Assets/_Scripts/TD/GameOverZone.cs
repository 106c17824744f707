/*
 * Fails the game the first time an object tagged NPC enters this trigger, then deactivates the
 * zone.
 */
using UnityEngine;

public class GameOverZone : MonoBehaviour
{
	public GameOverZone()
	{
	}

	private void OnTriggerEnter (Collider trigger)
	{
		if( trigger.gameObject.CompareTag("NPC"))
		{
			MonoSingleton<MainLogic>.instance.GameFail();
			gameObject.SetActive(false);
		}
	}

	private void Update ()
	{
	}
}
