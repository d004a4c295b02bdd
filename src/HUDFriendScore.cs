/// <summary>
/// Score label with its own shared value, sound and particle channel.
/// </summary>
public class HUDFriendScore : HUDScore<HUDFriendScore>
{

}
