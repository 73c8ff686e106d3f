/// <summary>
/// Shows, hides and goes back the same way as the credits.
/// </summary>
public class HelpPanel : CreditsPanel
{
}
