/*
 * Drops a catapult block onto the ground point below its spawn position. It places a shadow marker
 * there at once, and after 1.8 s spawns an impact effect and destroys both itself and the shadow.
 * While it exists, any Player- or OPC-tagged collider that enters its trigger takes damage from
 * row 18 of the zombie damage table.
 */
using System.Collections;
using UnityEngine;

public class CatapultBlock : MonoBehaviour
{
    private Rigidbody _body;

    public Vector3 _target;

    public GameObject _shadow;

    private Vector3 _targetPos;

    private BoxCollider col;

    private bool _critical;

    private int _damage = 10;

    private void Start()
    {
        // Landing keeps the block's own x and z and takes only the height from _target.
        _targetPos = new Vector3(base.transform.position.x, _target.y, base.transform.position.z);
        _body = GetComponent<Rigidbody>();
        col = GetComponent<BoxCollider>();
        StartCoroutine(Run());
    }

    protected IEnumerator Run()
    {
        // The 0.066 lift sets the shadow and the effect just above ground height.
        GameObject shadow = Object.Instantiate(_shadow, _targetPos + new Vector3(0f, 0.066f, 0f), _shadow.transform.rotation) as GameObject;
        yield return new WaitForSeconds(1.8f);
        GameObject effect = Resources.Load("Prefab/fx/eff_catapult") as GameObject;
        GameObject effectClon = Object.Instantiate(effect, _targetPos + new Vector3(0f, 0.066f, 0f), effect.transform.localRotation) as GameObject;
        effectClon.transform.localScale = new Vector3(2f, 2f, 2f);
        // The impact effect is configured to deal 10 attack within a radius of 3, with no critical
        // hit and zero duration.
        effectClon.GetComponent<AttackEffect>().attack = 10f;
        effectClon.GetComponent<AttackEffect>().attackRange = 3f;
        effectClon.GetComponent<AttackEffect>().critical = false;
        effectClon.GetComponent<AttackEffect>().duringTime = 0f;
        Object.Destroy(shadow);
        Object.Destroy(base.gameObject);
    }

    private void OnTriggerEnter(Collider col)
    {
        // Damage is read from the table on every trigger entry. _critical is never set, so these
        // hits are never critical.
        _damage = CSVLoader<ZombieDamageTable>.instance.GetData()[18].damage_1;
        if (col.CompareTag("Player") || col.CompareTag("OPC"))
        {
            col.gameObject.GetComponent<PlayerController>().Hit(_damage, 0f, _critical);
        }
    }
}
