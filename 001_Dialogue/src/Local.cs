/// <summary>
/// The localized strings: Local.STR["key"] is the text of that key in the current language of
/// LocalizationController, else its English text, else the key itself.
/// </summary>
public class Local
{
	public static readonly Local STR = new Local();

	private Local()
	{
	}

	public string this[string key]
	{
		get
		{
			return LocalizationController.get.GetString(key);
		}
	}
}
