/*
 * Bundles an audio source with an ID, a stop flag and a volume, which the constructor assigns in
 * that order.
 */
using UnityEngine;

public class AudioSourceInfo
{
	public int ID; //AudioSourceInfo ID
	public bool IsStop;
	public float Volume;	//볼륨.
	public AudioSource bgmSource;

	public AudioSourceInfo(int x, bool y, float z, AudioSource source)
	{
		ID = x;
		IsStop = y;
		Volume = z;
		bgmSource = source;
	}
}
