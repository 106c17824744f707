/*
 * Unity component that owns the MainRunnable and passes packets to it. Awake keeps the GameObject
 * across scene loads and creates the runnable. After that, Update starts a coroutine from
 * mRunnable.update() every frame, and addRequest forwards packets to the runnable. Instance()
 * finds the component in the scene on first use and caches it.
 */
using UnityEngine;

using Jalvalio.Utils;
using Jalvalio.Base;
using Jalvalio.Run;


namespace Jalvalio
{
    public class JalvalioManager : MonoBehaviour
    {
        private static JalvalioManager _Instance = null;

        MainRunnable mRunnable;

        public static JalvalioManager instance { get { return Instance(); } }

        public static JalvalioManager Instance()
        {
            // When no JalvalioManager exists in the scene, this logs an error and returns null.
            // Nothing is cached in that case, so the search runs again on the next call.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(JalvalioManager)) as JalvalioManager;
                if (_Instance==null)
                {
                    Log.e("JalvalioManager", "Instance null");
                }
            }
            return _Instance;
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Init();
        }

        void Start()
        {
        }

        void Update()
        {
            if (mRunnable!=null)
            {
                StartCoroutine(mRunnable.update());
            }
        }

        public void Init()
        {
            mRunnable = new MainRunnable();
        }

        public void Close()
        {
        }

        /// <summary>
        /// [UI Thread] JalvalioRequest 스레드.
        /// </summary>
        public void addRequest(BasePacket packet)
        {
            // A packet added before Init has run is dropped without notice.
            if (mRunnable != null)
            {
                mRunnable.addRequest(packet);
            }
        }

        /// <summary>
        /// 스레드 실행 상태를 알려준다. 
        /// </summary>
        public bool isRun()
        {
            if (mRunnable == null)
            {
                return false;
            }
            else
                return true;
        }
    }
}
