using System.Collections.Generic;

/// <summary>
/// A friend's campaign of one nation, as the friend's page shows it.
/// </summary>
public class FriendCampaign {
	public int wins;
	public int defeats;
	public List<FriendTank> friendTanks = new List<FriendTank>();
}
