// Stand-in for the Google Play OBB downloader plug-in (GooglePlayDownloader and its DownloadObbExample script): there are no expansion files to fetch.
using System.Collections;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static void FetchOBB() => Debug.Log("[GooglePlayDownloader] FetchOBB: no expansion files here");
}

public class DownloadObbExample : MonoBehaviour
{
	IEnumerator OBBDownLoad() { yield break; }
}
