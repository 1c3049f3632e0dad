/// <summary>
/// One leaderboard row; place is its 1-based position.
/// </summary>
public class UserRating {
	public long id;
	public int social;
	public long socialId;
	public int rating;
	public int place;
}
