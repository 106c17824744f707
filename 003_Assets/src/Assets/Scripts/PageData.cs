/*
 * Holds one intro page's playback settings as inspector fields, such as effect mode, fade, scale,
 * position and rotation durations; most of them are not read in this file. On Start, it reads
 * CurrentPage's rows from IntroSubTable and, if there are any, runs ShowSubtitle. That coroutine
 * splits playtime across the rows and spawns an IntroSubtitle label for each. It waits between
 * labels, and a row marked linkline 1 brings the next row up in the same step.
 */
using UnityEngine;
using System.Collections;

public class PageData : MonoBehaviour {
	
	public float time = 1.0f; //페이지 플레이 타임
	
	public E_PAGE_EFFECT eMode; // 페이지 전환효고
	public float fadein_duration = 3.0f; 
	
	public float delay = 0.0f; // 전환 딜레이
	public bool useCurve = false; //커브 사용 여부
	
	public float scale_duration =3.0f;
	public float scale_from = 1.0f, scale_to = 1.0f;
	
	public float fadeout_duration = 3.0f;
	
	void Start(){
		// The coroutine starts only when the page has at least one row, so ShowSubtitle never
		// divides playtime by a zero count.
		if(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage].Count > 0){
			StartCoroutine(ShowSubtitle(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage].Count));
		}
	}
	
	public void StartSubtitle() {
	}

	IEnumerator ShowSubtitle(int cnt){
		// With playtime 10 and 2 rows, each label's fade-out delay is 10/2 − 1.5 = 3.5 seconds.
		// The value goes negative when playtime per row is under 1.5.
		float temp_time = (playtime / cnt) - 1.5f;
		for(int i=0; i<cnt; ++i){ 
			GameObject subtitleClon = Resources.Load("prefab/ui/IntroSubtitle") as GameObject;
			GameObject subtitle = Instantiate(subtitleClon, Vector3.zero, Quaternion.identity) as GameObject;
			subtitle.GetComponent<UILabel>().MakePixelPerfect();
			subtitle.GetComponent<UILabel>().pivot = SetPivot(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][i].pivot);
			// The label is parented to this page's parent, so it sits beside the page rather than
			// under it.
			subtitle.transform.parent = this.gameObject.transform.parent;
			Vector3 temp_pos = new Vector3(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][i].posX, CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][i].posY,-50.0f);
			subtitle.transform.localPosition = temp_pos;
			subtitle.transform.localScale = new Vector3(40.0f, 40.0f, 0.0f);		
			subtitle.GetComponent<IntroSubtitle>().fadein_delay = subtitle_fadein_delay;
			subtitle.GetComponent<IntroSubtitle>().fadeout_delay = temp_time;
			subtitle.GetComponent<UILabel>().text = CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][i].desc;
			subtitle.GetComponent<UILabel>().depth = 2;
			
			// Equivalent to i + 1 < cnt: a linked pair is built only when a following row exists,
			// so the lookup at i + 1 stays in range.
			if( (i+1) <= (cnt-1) ){
				if(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][i].linkline == 1){
					GameObject subtitle_t = Instantiate(subtitleClon, Vector3.zero, Quaternion.identity) as GameObject;
					subtitle_t.GetComponent<UILabel>().MakePixelPerfect();
					subtitle_t.GetComponent<UILabel>().pivot = SetPivot(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][(i+1)].pivot);
					subtitle_t.transform.parent = this.gameObject.transform.parent;
					Vector3 temp_pos_t = new Vector3(CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][(i+1)].posX, CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][(i+1)].posY,-50.0f);
					subtitle_t.transform.localPosition = temp_pos_t;
					subtitle_t.transform.localScale = new Vector3(40.0f, 40.0f, 0.0f);		
					subtitle_t.GetComponent<IntroSubtitle>().fadein_delay = subtitle_fadein_delay;
					subtitle_t.GetComponent<IntroSubtitle>().fadeout_delay = temp_time;
					subtitle_t.GetComponent<UILabel>().text = CSVLoader<IntroSubTable>.instance.GetData()[CurrentPage][(i+1)].desc;
					subtitle_t.GetComponent<UILabel>().depth = 2;
					// This extra increment, added to the loop's own, skips the paired row. For
					// example, with 3 rows and row 0 linked, rows 0 and 1 appear together, then
					// after one wait row 2 appears.
					i++;
				}
			}
			
			// Each step waits the fade-out delay plus 2 seconds. Since temp_time is based on the
			// row count, not the step count, linked pairs shorten the total run.
			yield return new WaitForSeconds(temp_time + 2.0f);			
		}
	}
	
	//010: 위치 조정

	public float position_pos_x_from;
	public float position_pos_x_to;
	public float position_pos_y_from;
	public float position_pos_y_to;
	public float position_duration = 3.0f;
	public float subtitle_fadein_delay = 0.0f;
	
	//011: 각도 조정
	public float rotation_rot;
	public float rotation_duration =3.0f;
	
	public float playtime = 1.0f;
	public int CurrentPage;
	
	public enum E_PAGE_EFFECT
	{
		E_NONE,
		E_FADE_IN,
		E_MOVE_LEFT,
		E_MOVE_RIGHT,
		E_MOVE_UP,
		E_MOVE_DOWN,
		E_SCALE,
		E_INTRO,
	};
	
	/// <summary>
	/// Table values 0, 1 and 2 map to Left, Center and Right. Any other value falls back to Center.
	/// </summary>
	private UIWidget.Pivot SetPivot(int pv) {
		UIWidget.Pivot pivot = UIWidget.Pivot.Center;
		switch(pv) {
		case 0:
			pivot = UIWidget.Pivot.Left;
			break;
		case 1:
			pivot = UIWidget.Pivot.Center;
			break;
		case 2:
			pivot = UIWidget.Pivot.Right;
			break;
		}
		return pivot;
	}
}
