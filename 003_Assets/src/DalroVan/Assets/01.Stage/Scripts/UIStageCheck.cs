using UnityEngine;

public class UIStageCheck : MonoBehaviour {

	ButtonCommand _command;

	// Use this for initialization
	void Start () 
	{
		_command = GetComponent<ButtonCommand>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
