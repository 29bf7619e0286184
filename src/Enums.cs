/// <summary>
/// Two enumerations naming camera capture sizes and in-app purchase kinds.
/// </summary>
public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto
}

public enum AN_InAppType
{
	Consumable,
	NonConsumable,
	Subscription
}
