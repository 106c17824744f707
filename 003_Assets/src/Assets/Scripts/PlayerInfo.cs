/*
 * Plain container for a character's stat values, level, description id and price, with no logic.
 */
using UnityEngine;

public class PlayerInfo
{
	public float attack;
	public float defence;
	public float critical;
	public float skillcool;
	public float itemrange;
	public float hp;
	public float itemheal;
	public float attackrange;
	public int level;
	public int descID;
	public int price;
	
	public PlayerInfo()
	{}
}
