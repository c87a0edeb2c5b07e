/// <summary>
/// IAP engagement kinds with fixed values 0 to 3: none, overlay, end card and automatic.
/// </summary>
public enum IAPEngagementType
{
	NONE = 0,
	OVERLAY = 1,
	END_CARD = 2,
	AUTOMATIC = 3,
}
