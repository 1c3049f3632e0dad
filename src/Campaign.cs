using System.Collections.Generic;

/// <summary>
/// One nation's campaign of the player. type is the 1-based nation, money the nation's resources and
/// campaignRegion the number of map regions conquered.
/// </summary>
public class Campaign {
	public long id;
	public byte type;
	public int level;
	public int xp;
	public int money;
	public int slots;
	public int wins;
	public int defeats;
	public int campaignRegion;
	public List<Tank> tanks = new List<Tank>();
	public List<Skill> skills = new List<Skill>();
}
