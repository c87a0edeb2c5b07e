// Stand-in for the AdColony video ads plug-in: the zones it is configured with always have a video, and showing one
// only logs it. No ad service is reached.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	static readonly HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds) => zones.UnionWith(zoneIds);

	public static bool IsVideoAvailable(string zoneId) => zones.Contains(zoneId);

	public static bool ShowVideoAd(string zoneId)
	{
		Debug.Log("[AdColony] video ad of zone " + zoneId + " played");
		return true;
	}
}
