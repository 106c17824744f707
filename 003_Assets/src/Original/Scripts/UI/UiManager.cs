/*
 * Singleton component that exposes the _collisionUi GameObject to other code.
 */
using UnityEngine;

public class UiManager : MonoSingleton<UiManager> {
	public GameObject _collisionUi;
}
