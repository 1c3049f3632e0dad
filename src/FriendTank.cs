/// <summary>
/// A friend's tank; garde is its upgrade levels together, 0 to 6.
/// </summary>
public class FriendTank {
	public InfoTank infoTank;
	public int garde;
}
