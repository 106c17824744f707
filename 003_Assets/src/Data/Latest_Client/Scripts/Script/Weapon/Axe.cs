/*
 * Implements a melee axe whose Attack only counts swings toward _nAMMO and sets _bisReload when
 * the count is reached. Damage comes from two other paths. EventAttack hits every active NPC and
 * breakable obstacle within range of the weapon. AttackStart launches a coroutine that strikes
 * NPCs in front of the player twice, 0.5 s apart. Each hit spawns a blade-impact effect at the
 * target.
 */
using System.Collections;
using UnityEngine;

public class Axe : WeaponObject
{
    private void Awake()
    {
        _uID = 215;
        InitData();
    }

    /// <summary>
    /// Only counts the swing here. Damage is dealt by EventAttack or RunEffect.
    /// </summary>
    public override void Attack(Quaternion kDir, float fDist)
    {
        _nFireCount++;
        if (_nFireCount >= _nAMMO)
        {
            _nFireCount = 0;
            _bisReload = true;
        }
    }

    /// <summary>
    /// The parameter n is unused. Every matching tagged object in range is hit, with no facing
    /// test.
    /// </summary>
    public override void EventAttack(int n)
    {
        GameObject[] array = GameObject.FindGameObjectsWithTag("NPC");
        GameObject[] array2 = array;
        foreach (GameObject gameObject in array2)
        {
            // Distance is measured from the weapon's transform, not from the player, and nothing
            // is hit when there is no player.
            if (gameObject.activeSelf && (_player != null) && (Vector3.Distance(gameObject.transform.position, base.transform.position) < GetRange()))
            {
                TargetAttack(gameObject);
            }
        }
        GameObject[] array3 = GameObject.FindGameObjectsWithTag("Breakable_Obstacle");
        GameObject[] array4 = array3;
        foreach (GameObject gameObject2 in array4)
        {
            if (gameObject2.activeSelf && (_player != null) && (Vector3.Distance(gameObject2.transform.position, base.transform.position) < GetRange()))
            {
                TargetAttack_Prob(gameObject2);
            }
        }
    }

    /// <summary>
    /// Dead NPCs and NPCs whose controller is disabled take no damage and show no effect.
    /// </summary>
    private void TargetAttack(GameObject obj)
    {
        if (obj.GetComponent<NPCController>().controller.enabled && !obj.GetComponent<NPCController>().IsDead())
        {
            obj.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
            GameObject original = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
            // The effect sits at the target's x and z but at the weapon's height, and it is
            // parented to the target so that it moves with it.
            GameObject gameObject = Object.Instantiate(original, new Vector3(obj.transform.position.x, base.transform.position.y, obj.transform.position.z), obj.transform.rotation) as GameObject;
            gameObject.transform.parent = obj.transform;
        }
    }

    private void TargetAttack_Prob(GameObject obj)
    {
        if (!obj.GetComponent<ProbController>().IsBroken())
        {
            obj.GetComponent<ProbController>().Hit(GetAttack(), 0f, IsCritical());
            // Obstacles that are already broken are skipped, and the effect placement matches
            // TargetAttack.
            Zombie.fxInstantiate("Prefab/fx/eff_blade_attacked", new Vector3(obj.transform.position.x, base.transform.position.y, obj.transform.position.z), obj.transform.rotation, obj.transform);
        }
    }

    public override void AttackStart()
    {
        StartCoroutine(RunEffect());
    }

    /// <summary>
    /// Runs over one second: it waits 0.25 s, strikes, waits 0.5 s, strikes again, then waits 0.25
    /// s. NPCs are searched again before each strike, so ones that spawned or moved in between are
    /// included.
    /// </summary>
    private IEnumerator RunEffect()
    {
        yield return new WaitForSeconds(0.25f);
        GameObject[] npcObject = GameObject.FindGameObjectsWithTag("NPC");
        int n = 0;
        while (n < npcObject.Length)
        {
            GameObject obj = npcObject[n];
            // A positive dot product means the NPC lies in the half-space ahead of the player, so
            // anything up to 90° off the facing direction and within range is hit.
            if (obj.activeSelf && (_player != null) && Vector3.Distance(obj.transform.position, _player.transform.position) < GetRange() && Vector3.Dot(_player.transform.forward, (obj.transform.position - _player.transform.position).normalized) > 0f && obj.GetComponent<NPCController>().controller.enabled && !obj.GetComponent<NPCController>().IsDead())
            {
                obj.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
                GameObject fire = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
                GameObject fireClon = Object.Instantiate(fire, new Vector3(obj.transform.position.x, base.transform.position.y, obj.transform.position.z), obj.transform.rotation) as GameObject;
                fireClon.transform.parent = obj.transform;
            }
            int num = n + 1;
            n = num;
        }
        yield return new WaitForSeconds(0.5f);
        npcObject = GameObject.FindGameObjectsWithTag("NPC");
        int n2 = 0;
        while (n2 < npcObject.Length)
        {
            GameObject obj2 = npcObject[n2];
            if (obj2.activeSelf && (_player != null) && Vector3.Distance(obj2.transform.position, _player.transform.position) < GetRange() && Vector3.Dot(_player.transform.forward, (obj2.transform.position - _player.transform.position).normalized) > 0f && obj2.GetComponent<NPCController>().controller.enabled && !obj2.GetComponent<NPCController>().IsDead())
            {
                obj2.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
                GameObject fire2 = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
                GameObject fireClon2 = Object.Instantiate(fire2, new Vector3(obj2.transform.position.x, base.transform.position.y, obj2.transform.position.z), obj2.transform.rotation) as GameObject;
                fireClon2.transform.parent = obj2.transform;
            }
            int num = n2 + 1;
            n2 = num;
        }
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// The axe needs no cleanup when an attack ends, so this coroutine finishes at once.
    /// </summary>
    public override IEnumerator AttackEnd()
    {
        yield break;
    }
}
