using UnityEngine;

// 씬에 미리 올려 둔 이펙트 프리팹: 이름으로 복제. 없으면 null (부르는 쪽이 Prefab/fx 에서 직접 만든다)
public class PreLoadEffect : MonoSingleton<PreLoadEffect> {

	public GameObject[] _effectList = new GameObject[0];

	public GameObject Instantiate(string effectname)
	{
		GameObject prefab = Find(effectname);
		return prefab == null ? null : Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
	}

	public GameObject Instantiate(string effectname, Vector3 pos, Quaternion rot)
	{
		GameObject prefab = Find(effectname);
		return prefab == null ? null : Object.Instantiate(prefab, pos, rot) as GameObject;
	}

	private GameObject Find(string effectname)
	{
		foreach (GameObject effect in _effectList)
		{
			if (effect != null && effect.name == effectname) return effect;
		}
		return null;
	}
}
