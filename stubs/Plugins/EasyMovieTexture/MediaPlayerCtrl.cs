// Stand-in for EasyMovieTexture's MediaPlayerCtrl: there is no video, so Play and Stop do nothing and nothing plays to an end.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoEnd();
	public VideoEnd OnEnd;
	public void Play() { }
	public void Stop() { }
}
