/// <summary>
/// The level a campaign holds of one skill type.
/// </summary>
public class Skill {
	public InfoSkill infoSkill;
}
