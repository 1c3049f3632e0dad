/// <summary>
/// A tank of the catalogue. parent is the id of the next tank in its line, 0 at the end; xp is what
/// the tank needs to advance, cost the research or, for a premium tank, the gold price.
/// </summary>
public class InfoTank {
	public int id;
	public int campaign;
	public string name;
	public int type;
	public int level;
	public bool isPremium;
	public int hp;
	public int damage;
	public int range;
	public int moves;
	public int cost;
	public int xp;
	public int upgradeCost;
	public int parent;
}
