/// <summary>
/// The names of the screen analytics events; Value is the name sent.
/// </summary>
public class Screens
{
	public static readonly Screens Tapped_TOWN_BUTTON = new Screens("Tapped_TOWN_BUTTON");

	public string Value;

	private Screens(string value)
	{
		Value = value;
	}
}
