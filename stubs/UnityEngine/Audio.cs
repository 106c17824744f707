// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): keeps state, plays no sound.
namespace UnityEngine
{
	public class AudioClip : Object { }
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays true after a non-looping clip would have ended, unlike Unity.
		/// </summary>
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
