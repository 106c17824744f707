// Stand-in for UnityEngine.Time: advanced by the PlayerLoop frame loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float unscaledDeltaTime => 1f / 30f;
	}
}
