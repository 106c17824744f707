/*
 * Shows one page of pageList at a time. OnNextPage steps forward and, on the last page, reveals
 * the next and replay buttons. OnClickNextPage steps forward and leaves for the lobby from the
 * last page. SetNotIntroReplay also saves bNoIntro before leaving.
 */
using UnityEngine;



public class CartoonMGR : MonoBehaviour {


    public GameObject[] pageList;
    public GameObject btn_Next;
    public GameObject btn_Replay;
    int currenPage = 0;


    void Start()
    {
        btn_Next.SetActive(false);
        btn_Replay.SetActive(false);
		MonoSingleton<FMOD_Manager>.instance.playBGM_Path_Find("event:/BGM/BGM");

        // If pageList is empty, no page is shown, and the next-page handlers go straight to their
        // last-page cases.
        if (pageList.Length > 0)
        {
            foreach (GameObject g in pageList)
            {
                g.SetActive(false);
            }

            pageList[currenPage].SetActive(true);
        }
    }

    #region 스킵버튼 누를시 다음 페이지로 넘어감
    void OnClickNextPage()
    {
        // The step stops at the last index, so currenPage never passes pageList.Length - 1.
        if (currenPage < pageList.Length - 1)
        {
            pageList[currenPage].SetActive(false);
            currenPage++;
            pageList[currenPage].SetActive(true);
        }
        else
        {
            LoadingScene.instance.nextScene = "_lobby";
            LoadingScene.instance.run(false);
        }
    }
    #endregion



    #region 페이지 넘어가는 함수 Param에 다음 페이지가 있는지 확인 parmam false면 버튼 활성화 , true면 다음 페이지 액티브
    void OnNextPage()
    {
        
        if (currenPage < pageList.Length - 1)
        {
            pageList[currenPage].SetActive(false);
            currenPage++;
            pageList[currenPage].SetActive(true);
        }
        else
        {
  
            btn_Next.SetActive(true);
            btn_Replay.SetActive(true);
        }
    }
    #endregion

    #region 리플레이 버튼 누를시 이벤트 처리 (preptest / 첫화면 나가기 셋팅 )
    void SetNotIntroReplay()
    {
        // The option is saved to file before the scene change so that it persists.
        MonoSingleton<GameOption>.instance.bNoIntro = true;
        MonoSingleton<GameOption>.instance.SaveToFile();
        LoadingScene.instance.nextScene = "_lobby";
        LoadingScene.instance.run(false);

    }
    #endregion

    #region 메인 로비로 이동 설정
    void SetNextScene()
    {
        LoadingScene.instance.nextScene = "_lobby";
        LoadingScene.instance.run(false);
    }
    #endregion
}
