/*
 * Click handlers that set selectMap on the UIStory_missionList singleton: OnClickNevada 1,
 * OnClickSanfrancisco 2, OnClickLosAngeles 3, OnClickSandiego 4.
 */
using UnityEngine;
using LitJson;

public class UI_MAP_BG : MonoSingleton<UI_MAP_BG> {
	void OnClickNevada()
	{
		MonoSingleton<UIStory_missionList>.instance.selectMap = 1;
	}
	void OnClickSanfrancisco()
	{
		MonoSingleton<UIStory_missionList>.instance.selectMap = 2;
	}
	void OnClickLosAngeles()
	{
		MonoSingleton<UIStory_missionList>.instance.selectMap = 3;
	}
	void OnClickSandiego()
	{
		MonoSingleton<UIStory_missionList>.instance.selectMap = 4;
	}
}
