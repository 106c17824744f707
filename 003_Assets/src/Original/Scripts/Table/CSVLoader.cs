/*
 * Base for table components: each subclass is a scene-wide singleton that reads a text asset under
 * Resources/Tables into lines held in _text, which the subclass's LoadFile override then parses
 * into its own dictionary.
 */
using UnityEngine;
using System.IO;

public abstract class CSVLoader<T> : MonoBehaviour where T: CSVLoader<T>
{
    protected FileInfo _sourceFile = null;
	protected TextReader _textReader = null;
	protected string[] _text;
	
	protected CSVLoader() { }
	
		
	
	private static T m_Instance = null;
	/// <summary>
	/// Finds an existing component of type T, or creates a GameObject carrying one, then runs Init
	/// on it.
	/// </summary>
	public static T instance //singleton Object
	{
		get
		{
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(T)) as T;
				if (m_Instance == null) {
					m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();

					if (m_Instance == null) {
						Debug.LogError("Problem during the creation of " + typeof(T).ToString());
					}
				}
				m_Instance.Init();
			}			
			return m_Instance;
		}
	}
	
	void Awake()
	{	
		if (m_Instance == null)
			{
				m_Instance = this as T;
				m_Instance.Init();
                if (!Zombie.instance.IsInitTable())
                {
                }
			}		
	}
	
	// 파일 로드 관련.
	public virtual bool LoadFile(string filePath)
	{
		// The path is relative to a Resources folder, under Tables, and is given without a file
		// extension.
		TextAsset txtAsset = Resources.Load("Tables/"+filePath) as TextAsset;
    
        _text = txtAsset.text.Split('\n');	// 한줄씩 읽어들이기.
		
        for (int i = 0; i < _text.Length;i++)	// 윈도우에서는 '\r'이 끝에 들어감. 그걸 잘라줌.
        {  
		    if (_text[i].LastIndexOf('\r') > 0)
			    _text[i] = _text[i].Substring(0, _text[i].LastIndexOf('\r'));
		}
		return true;
	}
	
	// 자식 클래스에서 테이블을 초기화 해줄 부분.
	public virtual void Init()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Clears the static reference so the next instance access searches for a component again.
	/// </summary>
	void OnApplicationQuit()
	{
		m_Instance = null;
	}	
}
