/*
 * Runs the Kakao login flow for the title scene and sends messages to the player's app friends.
 * KakaoLoginStart initializes the SDK with two callbacks. When init completes, the SDK is asked
 * whether the user is already authorized. When tokens arrive, they are cached and checked. Either
 * path then signals the title scene object with "LoginNordeRen" or reveals its Kakao login button.
 * ShowKakaoFriend sends each app friend a text or screenshot message depending on messageType, and
 * every error callback funnels into showAlertErrorMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KakaoManager : MonoSingleton<KakaoManager> {
	
	public GameObject _GameTitleScene;
	
	public KakaoMessageType messageType;
	
	/// <summary>
	/// Called from onInitComplete. Success notifies _GameTitleScene by message name; failure only
	/// makes the login button visible.
	/// </summary>
	private void onAuthorized(bool _authorized)
	{
		if(_authorized)
		{
			KakaoNativeExtension.Instance.ShowAlertMessage("Move to Main, Because Already finished Login Process!");
			_GameTitleScene.SendMessage("LoginNordeRen");
		} else {
			_GameTitleScene.GetComponent<GameTitleScene>()._KakaoLoginBtn.SetActive(true);
		}
	}
	
	private void onInitComplete()
	{
		KakaoNativeExtension.Instance.Authorized(new KakaoResponseHandler.delegateAuthorized(onAuthorized));
	}
	
	/// <summary>
	/// The tokens must go into the cache before hasValidTokenCache runs, so that the check sees the
	/// values just received.
	/// </summary>
	private void onTokens(string accessToken, string refreshToken)
	{
		KakaoNativeExtension.Instance.updateTokenCache(accessToken, refreshToken);
		
		if(KakaoNativeExtension.Instance.hasValidTokenCache())
		{
			_GameTitleScene.SendMessage("LoginNordeRen");
		} else {
			_GameTitleScene.GetComponent<GameTitleScene>()._KakaoLoginBtn.SetActive(true);
		}
	}
	
	private void KakaoLoginStart()
	{
		// Initialize Kakao SDK	
		KakaoNativeExtension.Instance.Init(new KakaoResponseHandler.delegateInitComplete(onInitComplete), new KakaoResponseHandler.delegateTokens(onTokens));
	}
	
	/// <summary>
	/// Interactive login; its callbacks only show alerts and do not notify the title scene.
	/// </summary>
	private void SelectLogin()
	{
		KakaoNativeExtension.Instance.Login(new KakaoResponseHandler.delegateLoginComplete(onLoginComplete), new KakaoResponseHandler.delegateLoginError(onLoginError));
	}
	
	private void onLoginComplete()
	{
		KakaoNativeExtension.Instance.ShowAlertMessage("Login Success!");
	}
	
	private void onLoginError(string status, string message)
	{
		showAlertErrorMessage(status, message);
	}
	
	/// <summary>
	/// Appends only the non-null parts. For example, code "-500" with a null message gives "Error
	/// Code : -500", while a null code with message "x" gives "\nError Message : x", which starts
	/// with a newline. If both are null, an empty alert is shown.
	/// </summary>
	protected void showAlertErrorMessage (string code, string message)
	{
		string errorMessage = string.Empty;
		if(code != null)
		{
			errorMessage += "Error Code : " + code;
		}
		if(message != null)
		{
			errorMessage += "\n";
			errorMessage += "Error Message : " + message;
		}
		KakaoNativeExtension.Instance.ShowAlertMessage(errorMessage);
	}
	
	private void ShowKakaoFriend()
	{
		int appFriendsCount = KakaoFriends.Instance.appFriends.Count;
		int friendsCount = KakaoFriends.Instance.friends.Count;
		
		int count = 0;
		KakaoFriends.Friend friend = null;
		// Null entries are skipped, and each remaining friend triggers its own send, so three app
		// friends produce three sends and three result alerts.
		for (int i = 0; i < appFriendsCount; i++) {
			friend = KakaoFriends.Instance.appFriends[i];
			if(friend == null)
			{
				continue;
			}
			
			string nickname = friend.nickname;
			string profileImageUrl = friend.profileImageUrl;
			
			if(messageType == KakaoMessageType.Message)
			{
				KakaoNativeExtension.Instance.SendMessage("Message from Unity3D Plugin.", friend.userid, "itemid=01&count=1", new KakaoResponseHandler.delegateSendMessageComplete(onSendMessageComplete), new KakaoResponseHandler.delegateSendMessageError(onSendMessageError));
			}
			else if(messageType == KakaoMessageType.ImageMessage)
			{
				// Deleting any existing file first means the coroutine's existence check can only
				// pass once a fresh capture has been written.
				string fileName = "fileName.png";
				string imagePath = Application.persistentDataPath + "/" + fileName;
				{
					if(System.IO.File.Exists(imagePath))
					{
						System.IO.File.Delete(imagePath);
					}
					Application.CaptureScreenshot(fileName);
				}
				StartCoroutine(SendImageMessageWhenCaptured(friend, imagePath));
			}
			else if(messageType == KakaoMessageType.GameMessage)
			{
				
			}
		}
	}

	/// <summary>
	/// Unity writes the screenshot after CaptureScreenshot returns, so this polls once per frame
	/// until the file appears, with no timeout.
	/// </summary>
	private IEnumerator SendImageMessageWhenCaptured(KakaoFriends.Friend friend, string imagePath)
	{
		while(!System.IO.File.Exists(imagePath))
		{
			yield return null;
		}
		// Supplies the "nickname" value for the image message template.
		Dictionary<string, string> placeholders = new Dictionary<string, string>(); placeholders.Add("nickname", "A Good Friend");
		KakaoNativeExtension.Instance.SendImageMessage("196", friend.userid, imagePath, "itemid=01&count=1", placeholders , new KakaoResponseHandler.delegateSendImageMessageComplete(onSendImageMessageComplete), new KakaoResponseHandler.delegateSendImageMessageError(onSendImageMessageError));
	}

	private void onSendMessageComplete()
	{
		KakaoNativeExtension.Instance.ShowAlertMessage("Succeed SendMessage");
	}
	
	private void onSendMessageError(string status, string message)
	{
		showAlertErrorMessage(status, message);
	}
	
	private void onSendImageMessageComplete()
	{
		KakaoNativeExtension.Instance.ShowAlertMessage("Succeed SendImageMessage");
	}
	
	private void onSendImageMessageError(string status, string message)
	{
		showAlertErrorMessage(status, message);
	}
	
	private void onSendInviteImageMessageComplete()
	{
		KakaoNativeExtension.Instance.ShowAlertMessage("Succeed SendInviteImageMessage");
	}
	
	private void onSendInviteImageMessageError(string status, string message)
	{
		showAlertErrorMessage(status, message);
	}
}
