/// <summary>
/// Score label whose value and effects are kept apart from other tags.
/// </summary>
public class HUDHighScore : HUDScore<HUDHighScore>
{

}
