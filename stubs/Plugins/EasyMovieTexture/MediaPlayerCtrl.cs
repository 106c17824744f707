// Stand-in for EasyMovieTexture's MediaPlayerCtrl: keeps its play state; there is no video, so nothing plays to an end.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoEnd();
	public VideoEnd OnEnd;
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}
