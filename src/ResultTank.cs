/// <summary>
/// The xp one tank earned in a battle.
/// </summary>
public class ResultTank {
	public InfoTank infotank;
	public int xp;
}
