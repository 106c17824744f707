/*
 * An exit dialog that pauses the game while it is active. instance finds a copy in the scene or
 * builds one from the prefab. Awake registers the first copy and keeps it across scene loads.
 */
using UnityEngine;

public class GameExitUI : MonoBehaviour
{
    static GameExitUI m_Instance = null;
    public static GameExitUI instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(GameExitUI)) as GameExitUI;

                if (m_Instance == null)
                {
                    GameObject _resPrefab = Resources.Load("Prefab/ui/GameExitUI") as GameObject;
                    GameObject _comp = Instantiate(_resPrefab) as GameObject;
                    _comp.transform.position = Vector3.zero;
                    _comp.transform.rotation = Quaternion.identity;
                    m_Instance = _comp.GetComponent<GameExitUI>();
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // Setting timeScale to 0 freezes time-scaled updates until OnDisable sets it back to 1.
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    void OnClickGameExit()
    {
        Application.Quit();
    }

    void OnClickGameResume()
    {
        // Deactivating the object triggers OnDisable, which restores timeScale.
        gameObject.SetActive(false);
    }
}
