/// <summary>
/// The names of the rewarded-video analytics events.
/// </summary>
public enum EventName
{
	Video_Ad_Requested,
	Video_Ad_Watched,
	Video_Ad_Faild
}
