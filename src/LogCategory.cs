/// <summary>
/// The area a GameLog message comes from; it picks the overlay colour.
/// </summary>
public enum LogCategory
{
	General,
	Audio,
	Input,
	Network,
	UI,
	Physics,
	Gameplay,
	Analytics,
	Save,
	Loading,
	Rendering,
	Events,
	Leaderboards,
	Social,
	Screenshot
}
