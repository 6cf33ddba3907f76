/// <summary>
/// A gift received on Facebook: the app request's id and the friend who sent it.
/// </summary>
public class Gifts
{
	public string giftId;
	public Friend friendFrom;
}
