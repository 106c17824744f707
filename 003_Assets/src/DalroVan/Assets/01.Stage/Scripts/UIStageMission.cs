/*
 * Finds the lowest and highest mission ids among the child ButtonCommands and exposes them as
 * minMission and maxMission. When the object is enabled again after being disabled, it calls Reset
 * on every child UIStageButton so their lock state matches current progress.
 */
using UnityEngine;

public class UIStageMission : MonoBehaviour 
{
    /// <summary>
    /// The MaxValue and MinValue sentinels mark the range as not yet computed; the getters rescan
    /// the children while a sentinel is still in place.
    /// </summary>
    int _minMission = int.MaxValue;
    int _maxMission = int.MinValue;

    bool _reset = false;

    public int minMission 
    {
        get
        { 
            // Rescans both bounds together. With no ButtonCommand children the sentinel stays, so
            // every call rescans and returns int.MaxValue.
            if( _minMission == int.MaxValue )
            {
                _minMission = int.MaxValue;
                _maxMission = int.MinValue;
                ButtonCommand[] a = GetComponentsInChildren<ButtonCommand>();
                foreach( ButtonCommand command in a )
                {
                    if( command.command < _minMission )
                        _minMission = command.command;

                    if( command.command > _maxMission )
                        _maxMission = command.command;
                }
            }

            return _minMission;
        }
    }

    public int maxMission 
    {
        get
        { 
            if( _maxMission == int.MinValue )
            {
                _minMission = int.MaxValue;
                _maxMission = int.MinValue;
                ButtonCommand[] a = GetComponentsInChildren<ButtonCommand>();
                foreach( ButtonCommand command in a )
                {
                    if( command.command < _minMission )
                        _minMission = command.command;

                    if( command.command > _maxMission )
                        _maxMission = command.command;
                }
            }            

            return _maxMission;
        }
    }

	// Use this for initialization
	void Awake () 
    {
        ButtonCommand[] a = GetComponentsInChildren<ButtonCommand>();
        foreach( ButtonCommand command in a )
        {
            if( command.command < _minMission )
                _minMission = command.command;

            if( command.command > _maxMission )
                _maxMission = command.command;
        }
	}

    void OnEnable()
    {
        // Skipped on the first enable because _reset starts false; it runs only after OnDisable.
        if( _reset )
        {
            UIStageButton[] a = GetComponentsInChildren<UIStageButton>();
            foreach( UIStageButton button in a )
            {
                button.Reset();
            }

            _reset = false;
        }
    }

    void OnDisable()
    {
        _reset = true;
    }
}
