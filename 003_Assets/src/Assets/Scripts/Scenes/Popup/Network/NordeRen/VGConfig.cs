/*
 * Reads server connection settings from the JSON text asset at Resources/VGConfig. If the asset is
 * missing, an error is logged and the field defaults stay.
 */
using UnityEngine;

using LitJson;

// 서버 접속 설정: Resources/VGConfig.json (ip, port, gameid)
public class VGConfig
{
	public string ip		= "127.0.0.1";
	public string port		= "8080";
	public string gameid	= string.Empty;

	public VGConfig()
	{
		TextAsset config = Resources.Load("VGConfig") as TextAsset;
		if (config == null)
		{
			Debug.LogError("VGConfig: Resources/VGConfig not found");
			return;
		}

		JsonData data = JsonMapper.ToObject(config.text);
		ip		= data["ip"].ToString();
		// The port is kept as a string, exactly as it appears in the JSON.
		port	= data["port"].ToString();
		gameid	= data["gameid"].ToString();
	}
}
