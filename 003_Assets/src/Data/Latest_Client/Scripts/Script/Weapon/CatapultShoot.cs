/*
 * Controls a catapult projectile that explodes on its first trigger contact with anything. It
 * spawns an impact effect there, damages the contact only if it is tagged Player or OPC, and
 * destroys itself. Otherwise it destroys itself once lifeTime has counted below zero.
 */
using UnityEngine;

public class CatapultShoot : MonoBehaviour
{
    private bool _critical;

    private int _damage = 10;

    public float lifeTime = 1f;

    private void OnTriggerEnter(Collider col)
    {
        // The effect spawns on every contact, including contacts with non-player colliders.
        GameObject original = Resources.Load("Prefab/fx/eff_catapult") as GameObject;
        GameObject gameObject = Object.Instantiate(original, base.transform.position, Quaternion.identity) as GameObject;
        gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
        gameObject.GetComponent<AttackEffect>().attack = 10f;
        gameObject.GetComponent<AttackEffect>().attackRange = 3f;
        gameObject.GetComponent<AttackEffect>().critical = false;
        gameObject.GetComponent<AttackEffect>().duringTime = 0f;
        if (col.CompareTag("Player") || col.CompareTag("OPC"))
        {
            // Uses row 17 of the damage table, unlike the row 18 used by the catapult block.
            _damage = CSVLoader<ZombieDamageTable>.instance.GetData()[17].damage_1;
            col.gameObject.GetComponent<PlayerController>().Hit(_damage, 0f, _critical);
        }
        Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        if (lifeTime > 0f)
        {
            lifeTime -= Time.deltaTime;
        }
        // The check is strictly below zero, so the projectile lives for one extra frame after
        // reaching exactly 0.
        if (lifeTime < 0f)
        {
            Object.Destroy(base.gameObject);
        }
    }
}
