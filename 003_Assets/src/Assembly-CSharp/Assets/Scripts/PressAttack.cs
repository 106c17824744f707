/*
 * Turns a held press into an attack flag on the players' AI: OnPress stores the press state and
 * Update acts on it, setting _IsAttackPress on each player's AI_BASE to true once per press and
 * back to false on every released frame.
 */
using UnityEngine;

public class PressAttack : MonoBehaviour {      
    bool _IsAttackable;
    /// <summary>
    /// Makes SquadAttack run only on the first held frame; cleared on release.
    /// </summary>
    bool _IsAttacking;
    GameObject[] _Players;

    // Use this for initialization
    void Start () {
        _Players = MainLogic.instance.GetPlayers();
    }
	
	// Update is called once per frame
	void Update () {
        if (_IsAttackable)
        {
            if (_IsAttacking == false)
            {
                SquadAttack();
                _IsAttacking = true;
            }
        }
        else
        {
            // Runs every released frame, not only when the press ends.
            SquadReady();
            _IsAttacking = false;
        }
    }

    void OnPress(bool isPressed)
    {
        _IsAttackable = isPressed;        
    }

    void SquadAttack()
    {        
        // Fetches the players again if none were found in Start.
        if (_Players == null)
        {
            _Players = MainLogic.instance.GetPlayers();
        }
        if (_Players != null)
        {
            for (int i = 0; i < _Players.Length; i++)
            {
                // Skips null entries; each remaining player needs an AI_BASE component.
                if (_Players[i] != null)
                    _Players[i].GetComponent<AI_BASE>()._IsAttackPress = true;
            }
        }
    }

    void SquadReady()
    {  
        if (_Players == null)
        {
            _Players = MainLogic.instance.GetPlayers();
        }
       if (_Players != null)
        {
            for (int i = 0; i < _Players.Length; i++)
            {
                if (_Players[i] != null)
                    _Players[i].GetComponent<AI_BASE>()._IsAttackPress = false;
            }
        }
    }
}
