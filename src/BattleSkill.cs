/// <summary>
/// A skill the player brings to a battle: count uses left, isUsed once used in the current turn.
/// </summary>
public class BattleSkill {
	public InfoSkill infoSkill;
	public int count;
	public bool isUsed;
}
