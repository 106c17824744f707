/*
 * Turns the attack stick's position into a skill command each frame: straight down is 1, the
 * down-right diagonal is 2 and straight right is 3. When a command is found it asks MultiPlayUI to
 * launch that skill, logs it and resets the joystick.
 */
using UnityEngine;
public class MultiAttackUI : MonoBehaviour {
	public GameObject 			 _BtnAttack = null;
	public GameObject 			 _JoystickAttack = null;
	public AttackStickInput 	 _MultiAttckPad = null;
	public GameObject 			 _MultiplayUI = null;
	float _StickOffset_len = 0.7f;
	float _StickOffset_ran = 0.4f;
	float _StickOffset_corner = 0.5f;
	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update()
	{
		_MultiAttckPad.enabled = true;
		float yv = 0;
		float xh = 0;
		if( _MultiAttckPad )
		{
			xh = _MultiAttckPad._position.x;
			yv = _MultiAttckPad._position.y;
		}
		RunSkill( xh, yv );
	}

	void RunSkill( float xh, float yv )
	{
		// The three zones do not overlap, and any other position keeps -1 and does nothing. For
		// example, (0.3, -0.8) falls in zone 1, (0.6, -0.6) in zone 2, (0.8, 0.1) in zone 3, and
		// (0.45, -0.45) in none.
		int command = -1;
		if( xh >= -_StickOffset_ran && xh <= _StickOffset_ran && yv <= -_StickOffset_len )
		{
			command = 1;
		}

		if( xh >= _StickOffset_corner && yv <= -_StickOffset_corner )
		{
			command = 2;
		}
		if( xh >= _StickOffset_len && yv >= -_StickOffset_ran && yv <= _StickOffset_ran )
		{
			command = 3;
		}

		if( command == -1 )
			return;

		_MultiplayUI.GetComponent<MultiPlayUI>().LauncherSkill( command );
		Debug.Log("Launcher Skill Player ----  " + command + "  ----");
		_MultiAttckPad.GetComponent<JoystickInput>().ResetJoystick();
	}
}
