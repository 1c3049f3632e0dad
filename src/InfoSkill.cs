/// <summary>
/// One level of a battle skill of the catalogue. parent is the next level's id, 0 at the top; gold is
/// the price of this level in the campaign's resources and needLevel the campaign level it needs.
/// </summary>
public class InfoSkill {
	public int id;
	public int type;
	public int level;
	public int count;
	public int power;
	public int parent;
	public int needLevel;
	public int gold;
}
