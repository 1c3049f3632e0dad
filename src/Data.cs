using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Game data on the Game object: the tank and skill catalogue from the server, the app friends, and
/// the map regions and level xp from the data file; with the price tables and format helpers.
/// </summary>
public class Data : MonoBehaviour {
	public static Data instance;

	public static int version = 12;
	public static int moneyForGold = 100;
	public static int[] mobileGolds = {140, 300, 750, 1600, 3400, 9000, 20000};
	// Bonus gold of packages 2 to 7.
	public static int[] goldSales = {30, 100, 250, 600, 2000, 5000};
	public static string[] mobilePrices = {"0.99 USD", "1.99 USD", "4.99 USD", "9.99 USD", "19.99 USD", "49.99 USD", "99.99 USD"};
	// Premium for 1, 7 and 30 days.
	public static int[] premiumPrices = {100, 500, 1500};
	// The 4th, 5th and 6th slot.
	public static int[] slotPrices = {300, 600, 1200};

	public List<InfoTank> infoTanks = new List<InfoTank>();
	public List<InfoSkill> infoSkills = new List<InfoSkill>();
	public List<Friend> friends = new List<Friend>();
	public List<CampRegion> campRegions;
	public IList expToLvl;

	void Awake() {
		instance = this;
		IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(Resources.Load<TextAsset>("Data").text);
		expToLvl = (IList)data["levels"];
		campRegions = readRegions(data);
	}

	/// <summary>
	/// The map regions of the data file.
	/// </summary>
	public static List<CampRegion> readRegions(IDictionary data) {
		List<CampRegion> campRegions = new List<CampRegion>();
		foreach (IDictionary r in (IList)data["regions"]) {
			CampRegion region = new CampRegion();
			region.id = int.Parse(r["id"].ToString());
			region.name = r["name"].ToString();
			region.number = toInts(r["number"]);
			region.nation = toInts(r["nation"]);
			region.reward = toInts(r["reward"]);
			region.rewardType = toInts(r["rewardType"]);
			campRegions.Add(region);
		}
		return campRegions;
	}

	static int[] toInts(object list) {
		List<int> result = new List<int>();
		foreach (object o in (IList)list) result.Add(int.Parse(o.ToString()));
		return result.ToArray();
	}

	public InfoTank getInfoTank(int id) {
		return infoTanks.Find(t => t.id == id);
	}

	/// <summary>
	/// null for 0, the parent of a skill's top level.
	/// </summary>
	public InfoSkill getInfoSkill(int id) {
		return infoSkills.Find(s => s.id == id);
	}

	/// <summary>
	/// Roman numerals, e.g. 14 gives XIV.
	/// </summary>
	public static string getRomeLevel(int level) {
		string[] units = {"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"};
		return new string('X', level / 10) + units[level % 10];
	}

	/// <summary>
	/// Folder name of a nation's art; campaigns are 1-based.
	/// </summary>
	public static string getCampName(int campaign) {
		string[] names = {"", "REICH", "USSR", "USA", "FRANCE", "UK"};
		return names[campaign];
	}

	/// <summary>
	/// Localisation key of a tank type: 1 tank, 2 tank destroyer, 3 artillery.
	/// </summary>
	public static string getTankType(int type) {
		string[] keys = {"", "tank", "atSpg", "spg"};
		return keys[type];
	}

	/// <summary>
	/// Groups thousands with commas, e.g. 2500 gives 2,500.
	/// </summary>
	public static string priceToFormat(int price) {
		return price.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "RRGGBB" or "RRGGBBAA"; without alpha the colour is opaque.
	/// </summary>
	public static Color HexToColor(string hex) {
		float[] c = {0, 0, 0, 1};
		for (int i = 0; i < hex.Length / 2; i++) {
			c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
		}
		return new Color(c[0], c[1], c[2], c[3]);
	}
}
