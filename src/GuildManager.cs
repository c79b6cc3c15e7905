using UnityEngine;

/// <summary>
/// Guild: creating one gives it the name entered in the name window, shown on the guild screen.
/// </summary>
public class GuildManager : MonoBehaviour
{
	public string guildName = string.Empty;
	public UILabel guildNameLabel;

	public void GuildGen(string guildName)
	{
		this.guildName = guildName;
		if (guildNameLabel != null)
		{
			guildNameLabel.text = guildName;
		}
	}
}
