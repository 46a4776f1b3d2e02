/// <summary>
/// One step of the tutorial.
/// </summary>
public class TutorialData
{
	/// <summary>
	/// Localization key of the step's text.
	/// </summary>
	public string text;
}
