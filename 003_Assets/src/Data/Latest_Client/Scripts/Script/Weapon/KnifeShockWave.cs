/*
 * Damages any Player- or OPC-tagged collider that enters the shockwave trigger, using row 14 of
 * the zombie damage table and a critical flag that is always false.
 */
using UnityEngine;

public class KnifeShockWave : MonoBehaviour
{
    private bool _critical;

    public float _damage = 10f;

    private void OnTriggerEnter(Collider col)
    {
        _damage = CSVLoader<ZombieDamageTable>.instance.GetData()[14].damage_1;
        if (col.CompareTag("Player") || col.CompareTag("OPC"))
        {
            col.gameObject.GetComponent<PlayerController>().Hit(_damage, 0f, _critical);
        }
    }
}
