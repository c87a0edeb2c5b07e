using UnityEngine;
using System.Collections.Generic;

public class ADColonyController : SingletonBehaviour<ADColonyController> {

    public Dictionary<string, ADCVideoZone> zones = new Dictionary<string, ADCVideoZone>
    {
        { "Car x", new ADCVideoZone(PluginsConfig.adColonyCarZoneId, ADCVideoZoneType.Interstitial) }
    };

    void Awake()
    {
        List<string> zoneIds = new List<string>();
        foreach (ADCVideoZone zone in zones.Values)
            zoneIds.Add(zone.zoneId);
        AdColony.Configure("1.0", PluginsConfig.adColonyAppId, zoneIds.ToArray());
    }

    public void ShowAdd(string name)
    {
        ADCVideoZone zone;
        if (zones.TryGetValue(name, out zone) && AdColony.IsVideoAvailable(zone.zoneId))
            AdColony.ShowVideoAd(zone.zoneId);
    }
}
