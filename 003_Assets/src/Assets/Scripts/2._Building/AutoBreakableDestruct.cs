using UnityEngine;
using System.Collections;

// 부서진 장애물 잔해: 보인 뒤 잠시 후 풀로 돌아간다
public class AutoBreakableDestruct : MonoBehaviour
{
	public float _lifeTime = 3.0f;

	void OnEnable()
	{
		StartCoroutine(Remove());
	}

	IEnumerator Remove()
	{
		yield return new WaitForSeconds(_lifeTime);
		AutoDestuctProp prop = GetComponent<AutoDestuctProp>();
		if (prop) prop.Remove();
	}
}
