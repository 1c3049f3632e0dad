using UnityEngine;

/// <summary>
/// A tank on the battle field, standing on its cell; its top is where the HP bar follows.
/// </summary>
public class TankController : MonoBehaviour {
	public const float cellSize = 64f;

	public BattleTank battleTank;
	public Transform top;

	public void init(BattleTank bt) {
		battleTank = bt;
		place();
	}

	public void place() {
		transform.localPosition = new Vector3(battleTank.x * cellSize, battleTank.y * cellSize, 0);
	}
}
