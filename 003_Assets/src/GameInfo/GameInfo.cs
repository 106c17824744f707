/*
 * NORMAL game-data numbers; Kill uses the same number as PLAYGAME_LOG.ENEMY_KILL.
 */
namespace GameInfo
{
	public enum NORMAL
	{
		Kill = 11,
		FixedFreeze = 43,
	}
}

namespace GameInfo.Service
{
}
