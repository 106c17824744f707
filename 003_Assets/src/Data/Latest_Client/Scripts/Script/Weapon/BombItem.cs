/*
 * Turns a thrown bomb to face its direction of travel each frame. When Finished runs, it explodes:
 * it spawns a pooled blast effect, shakes the camera, plays an optional sound, and deals damage
 * scaled to maximum energy to every active NPC within 3 units.
 */
using UnityEngine;

public class BombItem : MonoBehaviour
{
    public TweenPosition tweenPos;

    public AudioClip _Sound;

    private Vector3 _prePos = Vector3.zero;

    private void Start()
    {
        _prePos = base.transform.position;
    }

    private void LateUpdate()
    {
        // The rotation is left alone on frames where the bomb hasn't moved, which also avoids
        // passing a zero vector to LookRotation.
        if (base.transform.position != _prePos)
        {
            base.transform.rotation = Quaternion.LookRotation((base.transform.position - _prePos).normalized);
            _prePos = base.transform.position;
        }
    }

    private void Finished()
    {
        GameObject gameObject = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_bomb");
        gameObject.transform.position = base.transform.position;
        gameObject.transform.rotation = Quaternion.LookRotation(Vector3.up);
        MonoSingleton<GameCamera>.instance.BombShake();
        if ((bool)_Sound)
        {
            MonoSingleton<SoundMGR>.instance.PlayEFM(_Sound, base.transform.position, 1f);
        }
        GameObject[] array = GameObject.FindGameObjectsWithTag("NPC");
        GameObject[] array2 = array;
        foreach (GameObject gameObject2 in array2)
        {
            // The radius is strict: an NPC at exactly 3 units is not hit.
            if (gameObject2.activeSelf && !(Vector3.Distance(gameObject2.transform.position, base.transform.position) >= 3f))
            {
                float maxEnergy = gameObject2.GetComponent<NPCController>().GetMaxEnergy();
                // These three UIDs take half their maximum energy as damage. Every other NPC takes
                // damage equal to its full maximum energy.
                if (gameObject2.GetComponent<NPCController>().UID == 150 || gameObject2.GetComponent<NPCController>().UID == 159 || gameObject2.GetComponent<NPCController>().UID == 158)
                {
                    maxEnergy *= 0.5f;
                }
                gameObject2.GetComponent<NPCController>().BombHit(maxEnergy, 0f);
            }
        }
    }
}
