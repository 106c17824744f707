/*
 * Holds four integer set-effect values that callers set one at a time and reset together.
 */
using UnityEngine;

public class TalismanSetEffect
{
	private int _CBT;

	private int _HP;

	private int _MRK;

	private int _SkillCool;

	public int CBT
	{
		get
		{
			return _CBT;
		}
		set
		{
			_CBT = value;
		}
	}

	public int HP
	{
		get
		{
			return _HP;
		}
		set
		{
			_HP = value;
		}
	}

	public int MRK
	{
		get
		{
			return _MRK;
		}
		set
		{
			_MRK = value;
		}
	}

	public int SkillCool
	{
		get
		{
			return _SkillCool;
		}
		set
		{
			_SkillCool = value;
		}
	}

	/// <summary>
	/// Zeroes all four values so they can be rebuilt from scratch.
	/// </summary>
	public void Clear()
	{
		_CBT = 0;
		_HP = 0;
		_MRK = 0;
		_SkillCool = 0;
	}
}
