/// <summary>
/// A tank in a battle, standing on cell x, y.
/// </summary>
public class BattleTank {
	public long id;
	public InfoTank infoTank;
	public int hp;
	public int maxHp;
	public int x;
	public int y;
	public int starLevel;
	public int imobilizedTurns;
	public bool isDead;
	public bool isUserCampaign;
}
