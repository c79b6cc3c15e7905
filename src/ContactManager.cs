/// <summary>
/// Contact (address book) invitation: whether it is available and the address the invitation
/// mail comes from.
/// </summary>
public class ContactManager
{
	public static bool ContactFlag = false;
	public static string MAIL_ADRESS = string.Empty;
}
