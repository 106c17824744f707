using UnityEngine;

public class UI_SQUAD_STATUSBTNINFO : MonoBehaviour
{
  public STATTYPE _StatType;
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
  }
}
