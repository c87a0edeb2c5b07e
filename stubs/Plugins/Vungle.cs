// Stand-in for the Vungle video ads plug-in (VungleAndroid, VungleAndroidManager). No ad service is reached:
// after init a video is always available, and playing it reports start, a full view (seconds watched, 100 percent viewed) and end.
using System;
using UnityEngine;

public static class VungleAndroidManager
{
	public static event Action onAdStartEvent;
	public static event Action<double, double> onVideoViewEvent;
	public static event Action onAdEndEvent;

	internal static void Played(double seconds)
	{
		onAdStartEvent?.Invoke();
		onVideoViewEvent?.Invoke(seconds, 100);
		onAdEndEvent?.Invoke();
	}
}

public static class VungleAndroid
{
	const double videoSeconds = 15;
	static bool initialized;

	public static void init(string appId) => initialized = true;

	public static bool isVideoAvailable() => initialized;

	public static void playAd(bool incentivized, string user)
	{
		Debug.Log("[Vungle] video ad played");
		VungleAndroidManager.Played(videoSeconds);
	}
}
