/// <summary>
/// A tank the player owns in a campaign; hpLevel and damageLevel are its upgrades, 0 to 3.
/// </summary>
public class Tank {
	public long id;
	public InfoTank infoTank;
	public int xp;
	public int hpLevel;
	public int damageLevel;
	public Campaign campaign;
}
