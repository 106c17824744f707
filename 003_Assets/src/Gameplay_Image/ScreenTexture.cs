/*
 * Empty component whose only effect is to require an AudioSource on its object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ScreenTexture : MonoBehaviour {
}
