/*
 * On each enable, sets txt_btnBack to the desc of GameTextTable entry 60013.
 */
using UnityEngine;

public class UI_MAP_Briefing : MonoBehaviour {

	public UILabel txt_btnBack;
	public UILabel txt_Text;

	void OnEnable()
	{
		TextSet();
	}

	private void TextSet()
	{
		txt_btnBack.text = CSVLoader<GameTextTable>.instance.GetData()[60013].desc;
	}

}
