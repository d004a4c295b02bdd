/// <summary>
/// Settings of this build of the player. The purchase address is the game's landing page, opened by
/// OpenLandingOnClick.
/// </summary>
public class PlayerConfig
{
	public static readonly PlayerConfig data = new PlayerConfig();

	public string purchaseURL = "https://jaldanix.cyvobexgames.example/";
}
