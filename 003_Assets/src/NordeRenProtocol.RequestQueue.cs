/*
 * Sends queued command strings to gameServerURL as UTF-8 POST bodies through WWW, one request at a
 * time. Update starts the next send only while _isSendProtocol is false, and the coroutines clear
 * that flag when a response arrives. When protocol rejects a reply and _lastError is 10003, a
 * 10020 message carrying the user's ID goes into _mostMSG, and Update sends it before the rest of
 * the queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;


public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
    public void AddReqMSG(string commnad)
    {
        _reqList.Add(commnad);
    }

    public IEnumerator WaitForRequestReLogin(WWW www)
    {
        NoticePopup.instance.Notice = "Wait....";
        yield return www;

        if ((www.error == null) && (!protocol(www.text)) && (_lastError == 10003))
        {
            _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", 
                MonoSingleton<UserDataMgr>.instance.userInfo.userID);
        }

        _isSendProtocol = false;

        NoticePopup.instance.Notice = "";
    }

    public IEnumerator WaitForRequest(WWW www)
    {
        NoticePopup.instance.Notice = "Wait....";
        yield return www;

        if (www.error == null)
        {
            if (!protocol(www.text))
            {
                // The head request stays queued here, so it is sent again after the 10020 message.
                if (_lastError == 10003)
                {
                    _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}",
                         MonoSingleton<UserDataMgr>.instance.userInfo.userID);
                }
                else
                {
                    _reqList.RemoveAt(0);
                }
            }
            else
            {
                _reqList.RemoveAt(0);
            }
        }
        else
        {
            // On a transport error the request is dropped, not retried.
            _reqList.RemoveAt(0);
        }

        _isSendProtocol = false;

        // The notice clears only once the queue is empty, so it stays up across a batch.
        if (_reqList.Count == 0)
        {
            NoticePopup.instance.Notice = "";
        }

    }
    void Update()
    {
        if (!_isSendProtocol)
        {
            if (_mostMSG != string.Empty)
            {
                _isSendProtocol = true;

                string tempMSG = _mostMSG;
                _mostMSG = string.Empty;
                StartCoroutine(WaitForRequestReLogin(new WWW(gameServerURL, Encoding.UTF8.GetBytes(tempMSG))));
            }
            else if (_reqList.Count > 0)
            {
                _isSendProtocol = true;

                // The head stays in the list until WaitForRequest removes it.
                string tempReqMSG = _reqList[0];
                StartCoroutine(WaitForRequest(new WWW(gameServerURL, Encoding.UTF8.GetBytes(tempReqMSG))));
            }
        }    

    }
}
