/*
 * Drives a persistent message window with two panels: a simple panel for status text, and a
 * regular panel that has either one OK button or a select group. Each string setter writes its
 * label, shows the window for non-empty text and hides it for empty text, and chooses which panel
 * and buttons are visible. For the OK button, the setter also sets UIButtonMessage.functionName to
 * the handler the click should invoke. Handlers run their action and close the window by assigning
 * an empty msg. The static instance is found in the scene, or created from a Resources prefab, and
 * persists across scene loads.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour
{
        public UILabel _simpletext;
        public GameObject _back;
        public GameObject _SimpleBack;
        public GameObject _ErrorTitle;

        public GameObject _btnOK;
        public GameObject _btnNO;
        public GameObject _okBtn;
        public UILabel _text;
        public GameObject _selectGroup;

        /// <summary>
        /// Receiver and method name used by OnClickYES; set them before that handler runs.
        /// </summary>
        public GameObject _target;
        public string _functionName;

        /// <summary>
        /// Switches to the simple panel and hides the regular label, background, OK button, select
        /// group and error title. It does not call ShowRegular, and it sets these elements even
        /// when the text is empty.
        /// </summary>
        public string simplemsg
        {
                get { return _simpletext.text; }
                set
                {
                        _simpletext.text = value;
                        if (_simpletext.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                                
                        }
                        _SimpleBack.SetActive(true);
                        _simpletext.gameObject.SetActive(true);
                        _text.gameObject.SetActive(false);
                        _okBtn.SetActive(false);
                        _selectGroup.SetActive(false);
                        _back.SetActive(false);
                        _ErrorTitle.SetActive(false);
                        
                }
        }

        /// <summary>
        /// Regular panel with no buttons. Handlers close the window by assigning string.Empty here,
        /// which deactivates the object and hides the OK button and select group for the next
        /// display.
        /// </summary>
        public string msg
        {
                get { return _text.text; }
                set
                {
                        _text.text = value;
                        ShowRegular();
                        if (_text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        _okBtn.SetActive(false);
                        _selectGroup.SetActive(false);
                }
        }

        /// <summary>
        /// Regular panel with the OK button routed to OnClickOK, which just closes the window.
        /// UIButtonMessage sends the named method to its configured target, so the string must
        /// match a method name there exactly.
        /// </summary>
        public string msgBtn
        {
                get { return _text.text; }
                set
                {
                        _text.text = value;
                        ShowRegular();
                        if (_text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                                _okBtn.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                                _okBtn.SetActive(true);
                                _okBtn.GetComponent<UIButtonMessage>().functionName = "OnClickOK";
                        }
                        _selectGroup.SetActive(false);
                }
        }

        /// <summary>
        /// Same as msgBtn, but the OK click is routed to OnClickExit, so acknowledging the message
        /// quits the application.
        /// </summary>
        public string msgWarnnigBtn
        {
                get { return _text.text; }
                set
                {
                        _text.text = value;
                        ShowRegular();
                        if (_text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                                _okBtn.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                                _okBtn.SetActive(true);
                                _okBtn.GetComponent<UIButtonMessage>().functionName = "OnClickExit";
                        }
                        _selectGroup.SetActive(false);
                }
        }

        /// <summary>
        /// Shows the select group instead of the single OK button; the OK button is hidden at the
        /// end of the setter in both branches.
        /// </summary>
        public string msgSelectBtn
        {
                get { return _text.text; }
                set
                {
                        _text.text = value;
                        ShowRegular();
                        if (_text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                                _selectGroup.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                                _selectGroup.SetActive(true);
                                _okBtn.GetComponent<UIButtonMessage>().functionName = "OnClickOK";
                        }
                        _okBtn.SetActive(false);
                }
        }

        /// <summary>
        /// Routes the OK button to OnContinue, which closes the window and starts the system patch.
        /// </summary>
        public string msgWarnningSelectBtn
        {
                get { return _text.text; }
                set
                {
                        _text.text = value;
                        ShowRegular();
                        if (_text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                                _okBtn.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                                _okBtn.SetActive(true);
                                _okBtn.GetComponent<UIButtonMessage>().functionName = "OnContinue";
                        }
                        _selectGroup.SetActive(false);
                }
        }

        private static NoticeUI m_Instance = null;
        /// <summary>
        /// Same lookup order as NoticePopup.instance: the cached reference, then an active object
        /// in the scene, then the NoticeUI prefab from Resources placed at the origin.
        /// </summary>
        public static NoticeUI instance
        {
                get
                {
                        if (m_Instance == null)
                        {
                                m_Instance = FindObjectOfType(typeof(NoticeUI)) as NoticeUI;

                                if (m_Instance == null)
                                {
                                        GameObject obj = Resources.Load("Prefab/ui/NoticeUI") as GameObject;

                                        GameObject objClone = Object.Instantiate(obj) as GameObject;

                                        objClone.transform.position = Vector3.zero;
                                        objClone.transform.rotation = Quaternion.identity;

                                        m_Instance = objClone.GetComponent<NoticeUI>();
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

        /// <summary>
        /// Closes the window first; then an active PatchSceneUI object with a PatchScene component
        /// must exist for the patch to start.
        /// </summary>
        void OnContinue()
        {
                msg = string.Empty;
                GameObject.Find("PatchSceneUI").GetComponent<PatchScene>().StartSystemPatch();
        }

        void OnDelFirstPatchList()
        {
                Application.Quit();
        }

        void OnClickOK()
        {
                msg = string.Empty;
        }
        void OnClickExit()
        {
                Application.Quit();
        }

        /// <summary>
        /// Sends _functionName to _target when a target is set; DontRequireReceiver keeps a missing
        /// method from raising an error. The window closes in both cases.
        /// </summary>
        void OnClickYES()
        {
                if (_target != null)
                {
                        _target.SendMessage(_functionName, SendMessageOptions.DontRequireReceiver);
                }
                msg = string.Empty;
        }

        void OnClickNO()
        {
                msg = string.Empty;
        }

        /// <summary>
        /// Hides the simple panel and shows the regular label and background. The regular setters
        /// call it before toggling visibility, so the panel choice is made even for empty text.
        /// </summary>
        private void ShowRegular()
        {
                _SimpleBack.SetActive(false);
                _simpletext.gameObject.SetActive(false);
                _text.gameObject.SetActive(true);
                _back.SetActive(true);
        }
}
