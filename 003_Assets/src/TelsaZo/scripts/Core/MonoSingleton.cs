/*
 * Gives each subclass a single shared component: instance returns the cached one, else finds one
 * in the scene, else creates a temporary object holding it; Awake registers and initializes, and
 * quitting or disabling clears the cache.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance = null;

	public static T instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = GameObject.FindObjectOfType(typeof(T)) as T;

				// 씬에 없으면 임시 오브젝트를 만든다.
				if(m_Instance == null)
				{
					m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		// A later copy awakening while another is registered is not adopted, and its Init is never
		// called.
		if(m_Instance == null || m_Instance == this)
		{
			m_Instance = this as T;
			m_Instance.Init();
		}
	}

	public virtual void Init()
	{
	}

	void OnApplicationQuit()
	{
		m_Instance = null;
	}

	public void OnDisable()
	{
		// Later instance access searches again and may create a new temporary object.
		m_Instance = null;
	}
}
