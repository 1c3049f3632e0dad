using System.Collections.Generic;

/// <summary>
/// One side of a battle; campaign is the player's own campaign on the player's side, else null.
/// </summary>
public class BattleCampaign {
	public int social;
	public long socialId;
	public Campaign campaign;
	public List<BattleTank> battleTanks = new List<BattleTank>();
}
