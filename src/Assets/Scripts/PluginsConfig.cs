// Placeholders: the publisher's real keys and ids are not part of this source.
public static class PluginsConfig
{
	public const string googleKey = "PLACEHOLDER-google-play-public-key";
	public const string vungleAppId = "PLACEHOLDER-vungle-app-id";
	public const string adColonyAppId = "PLACEHOLDER-adcolony-app-id";
	public const string adColonyCarZoneId = "PLACEHOLDER-adcolony-zone-id";
}
