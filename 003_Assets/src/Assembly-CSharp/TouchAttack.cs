/*
 * Turns a tap or click into a shared attack order. Update passes the screen point to Press, which
 * casts rays from this object's camera against NPC and breakable-obstacle layers. The first object
 * hit becomes the attack target of every living OPC-tagged character and of the living Player.
 */
using UnityEngine;

public class TouchAttack : MonoBehaviour
{
	/// <summary>
	/// Awake replaces this start value before any raycast runs.
	/// </summary>
	private int _layerMask = -5;

	/// <summary>
	/// Offset in screen pixels for the four extra probe points around the press.
	/// </summary>
	public float _lengthMultiCheck = 3f;

	private void Awake()
	{
		_layerMask = (1 << LayerMask.NameToLayer("NPC") | 1 << LayerMask.NameToLayer("Breakable_Obstacle"));
	}

	private void Update()
	{
		// Touch input takes priority, and only a touch's Began phase counts. The mouse is checked
		// only when no touch is down, so a held finger does not repeat the attack.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				Press(touch.position);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			Press(Input.mousePosition);
		}
	}

	/// <summary>
	/// A target with a living CharController AI, or with a ProbController, redirects every living
	/// OPC and the Player to it. Characters without a CharController, without an AI, or already
	/// dead are skipped.
	/// </summary>
	private void attackAllAt(GameObject target)
	{
		CharController componentInChildren = target.GetComponentInChildren<CharController>();
		if ((bool)componentInChildren && (bool)componentInChildren.ai && !componentInChildren.ai.isDead())
		{
			GameObject[] array = GameObject.FindGameObjectsWithTag("OPC");
			GameObject[] array2 = array;
			foreach (GameObject gameObject in array2)
			{
				CharController componentInChildren2 = gameObject.GetComponentInChildren<CharController>();
				if ((bool)componentInChildren2 && (bool)componentInChildren2.ai && !componentInChildren2.ai.isDead())
				{
					componentInChildren2.ai.ChangeAttackTarget(target);
				}
			}
			GameObject gameObject2 = GameObject.FindGameObjectWithTag("Player");
			if ((bool)gameObject2)
			{
				CharController componentInChildren3 = gameObject2.GetComponentInChildren<CharController>();
				if ((bool)componentInChildren3 && (bool)componentInChildren3.ai && !componentInChildren3.ai.isDead())
				{
					componentInChildren3.ai.ChangeAttackTarget(target);
				}
			}
			Debug.Log("Attack All At - " + target);
		}
		// Without a ProbController the method ends here.
		ProbController componentInChildren4 = target.GetComponentInChildren<ProbController>();
		if (!componentInChildren4)
		{
			return;
		}
		GameObject[] array3 = GameObject.FindGameObjectsWithTag("OPC");
		GameObject[] array4 = array3;
		foreach (GameObject gameObject3 in array4)
		{
			CharController componentInChildren5 = gameObject3.GetComponentInChildren<CharController>();
			if ((bool)componentInChildren5 && (bool)componentInChildren5.ai && !componentInChildren5.ai.isDead())
			{
				componentInChildren5.ai.ChangeAttackTarget(target);
			}
		}
		GameObject gameObject4 = GameObject.FindGameObjectWithTag("Player");
		if ((bool)gameObject4)
		{
			CharController componentInChildren6 = gameObject4.GetComponentInChildren<CharController>();
			if ((bool)componentInChildren6 && (bool)componentInChildren6.ai && !componentInChildren6.ai.isDead())
			{
				componentInChildren6.ai.ChangeAttackTarget(target);
			}
		}
	}

	/// <summary>
	/// Probes five screen points so a slightly missed tap still hits. With screenPos (100,50) and
	/// multiplier 3, it tries (100,50), (103,50), (97,50), (100,53) and (100,47).
	/// </summary>
	private void Press(Vector2 screenPos)
	{
		Vector2[] array = new Vector2[5];
		array[0] = screenPos;
		Vector2 vector = screenPos + new Vector2(_lengthMultiCheck, 0f);
		array[1] = vector;
		vector = screenPos + new Vector2(0f - _lengthMultiCheck, 0f);
		array[2] = vector;
		vector = screenPos + new Vector2(0f, _lengthMultiCheck);
		array[3] = vector;
		vector = screenPos + new Vector2(0f, 0f - _lengthMultiCheck);
		array[4] = vector;
		for (int i = 0; i < array.Length; i++)
		{
			RaycastHit hitInfo;
			// Uses the Camera on this GameObject, so the script must sit on a camera. Rays reach
			// 200 units, and the break stops at the first hit, so a press triggers at most one
			// attack.
			if (Physics.Raycast(base.camera.ScreenPointToRay(array[i]), out hitInfo, 200f, _layerMask))
			{
				attackAllAt(hitInfo.collider.gameObject);
				break;
			}
		}
	}
}
