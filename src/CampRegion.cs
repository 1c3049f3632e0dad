/// <summary>
/// A map region. Each array has one entry per campaign (0-based nation): the order in which that
/// campaign conquers it, the nation holding it, the reward and its type (0: the campaign's
/// resources, otherwise gold).
/// </summary>
public class CampRegion {
	public int id;
	public string name;
	public int[] number;
	public int[] nation;
	public int[] reward;
	public int[] rewardType;
}
