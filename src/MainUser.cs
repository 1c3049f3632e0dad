using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The signed-in player. premium is the end of the premium time on Time.time's clock.
/// </summary>
public static class MainUser {
	public static long id;
	public static int social;
	public static long socialId;
	public static string name;
	public static Texture2D avaTex;
	public static int gold;
	public static float premium;
	public static int rating;
	public static int ratingPlace;
	public static List<Campaign> campaigns;
	public static int selectedCampNum;
	public static List<InfoTank> exploredTanks = new List<InfoTank>();
	public static List<UserRating> userRatings;
}
