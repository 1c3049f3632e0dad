using UnityEngine;

/// <summary>
/// Root of the client on the "Game" object, kept across scenes: where the client is, the social
/// network signed in with, the loading overlay, the quality setting and the entry for the hosting
/// page.
/// </summary>
public class Game : MonoBehaviour {
	public static Game instance;
	public static string host = "game.example";
	/// <summary>
	/// Set after a payment: when timeoutCheckPayment seconds have passed, the payment is checked once
	/// more.
	/// </summary>
	public static bool needCheckPayment;
	public static float timeoutCheckPayment;

	public State state = State.LOGIN;
	public SocialAPI socialAPI;
	public GameObject loading;
	bool friendsAsked;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		setQuality(PlayerPrefs.GetString("quality", "Medium"));
	}

	void Update() {
		if (needCheckPayment) {
			timeoutCheckPayment -= Time.deltaTime;
			if (timeoutCheckPayment <= 0) {
				needCheckPayment = false;
				ServerAPI.mess254(1);
			}
		}
	}

	/// <summary>
	/// Called by the hosting page with "id,accessToken,auth_key".
	/// </summary>
	public void initVK(string args) {
		string[] values = args.Split(',');
		VKApi vkApi = GetComponent<VKApi>();
		socialAPI = vkApi;
		vkApi.init(long.Parse(values[0]), values[1], values.Length > 2 ? values[2] : null);
	}

	/// <summary>
	/// Signs in to the game server once the social network has given the key, then asks the network
	/// for the player's app friends, once.
	/// </summary>
	public void login() {
		ServerAPI.login((byte)socialAPI.social, socialAPI.id, socialAPI.key);
		if (!friendsAsked) {
			friendsAsked = true;
			socialAPI.getAppFriends();
		}
	}

	public void loadingScreen(bool show) {
		loading.SetActive(show);
	}

	/// <summary>
	/// Quality level by its name in the project's quality settings.
	/// </summary>
	public static void setQuality(string name) {
		QualitySettings.SetQualityLevel(System.Array.IndexOf(QualitySettings.names, name), true);
	}
}
