using UnityEngine;

public class UI_SQUAD_POPUPEXIT : MonoBehaviour
{
  // Use this for initialization
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
  }

  public void OnClick()
  {
    base.transform.parent.gameObject.SetActive(false);
  }
}
