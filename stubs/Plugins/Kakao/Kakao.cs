// Stand-in for the Kakao SDK (KakaoNativeExtension, KakaoResponseHandler, KakaoFriends, KakaoMessageType): a local account signs in at once; no friends.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum KakaoMessageType { Message, ImageMessage, GameMessage }

public class KakaoResponseHandler
{
	public delegate void delegateInitComplete();
	public delegate void delegateTokens(string accessToken, string refreshToken);
	public delegate void delegateAuthorized(bool authorized);
	public delegate void delegateLoginComplete();
	public delegate void delegateLoginError(string status, string message);
	public delegate void delegateSendMessageComplete();
	public delegate void delegateSendMessageError(string status, string message);
	public delegate void delegateSendImageMessageComplete();
	public delegate void delegateSendImageMessageError(string status, string message);
}

public class KakaoNativeExtension
{
	public static KakaoNativeExtension Instance { get; } = new KakaoNativeExtension();

	// The local account's id: the setting ZS_KAKAO_USER_ID, or "kakao-local". Empty means no account (not authorized).
	public string userId = Environment.GetEnvironmentVariable("ZS_KAKAO_USER_ID") ?? "kakao-local";
	string accessToken, refreshToken;
	KakaoResponseHandler.delegateTokens onTokens;

	public void Init(KakaoResponseHandler.delegateInitComplete initComplete, KakaoResponseHandler.delegateTokens tokens)
	{
		onTokens = tokens;
		initComplete?.Invoke();
	}

	public void Authorized(KakaoResponseHandler.delegateAuthorized authorized) => authorized?.Invoke(!string.IsNullOrEmpty(userId));

	public void Login(KakaoResponseHandler.delegateLoginComplete complete, KakaoResponseHandler.delegateLoginError error)
	{
		if (string.IsNullOrEmpty(userId)) { error?.Invoke("-1", "no local Kakao account"); return; }
		onTokens?.Invoke("access-" + userId, "refresh-" + userId);
		complete?.Invoke();
	}

	public void updateTokenCache(string accessToken, string refreshToken) { this.accessToken = accessToken; this.refreshToken = refreshToken; }
	public bool hasValidTokenCache() => !string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(refreshToken);

	/// <summary>
	/// This stub only logs the text; the SDK shows a native alert.
	/// </summary>
	public void ShowAlertMessage(string message) => Debug.Log("[Kakao] " + message);

	/// <summary>
	/// Both sends call complete at once and deliver nothing; through the SDK they go to Kakao and
	/// can end in the error delegate.
	/// </summary>
	public void SendMessage(string message, string receiverId, string executeUrl, KakaoResponseHandler.delegateSendMessageComplete complete, KakaoResponseHandler.delegateSendMessageError error) => complete?.Invoke();

	public void SendImageMessage(string templateId, string receiverId, string imagePath, string executeUrl, Dictionary<string, string> metaInfo,
		KakaoResponseHandler.delegateSendImageMessageComplete complete, KakaoResponseHandler.delegateSendImageMessageError error) => complete?.Invoke();
}

public class KakaoFriends
{
	public class Friend { public string userid, nickname, profileImageUrl; }
	public static KakaoFriends Instance { get; } = new KakaoFriends();
	public List<Friend> appFriends = new List<Friend>(), friends = new List<Friend>();
}
