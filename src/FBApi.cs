/*
 * Signs the player in through Facebook. init clears the friend list, registers this object as the
 * game's social API and starts the SDK. onInit asks for permissions, onLogin keeps the user id and
 * token, and OnLoggedIn trades the token for the game key at the game host. The player's own
 * avatar reply then sets MainUser and calls Game.login. Avatars and app friends come from the
 * Graph API through coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in and social calls, the twin of VKApi: the key comes from the game's web host,
/// names, avatars and app friends from the Graph API.
/// </summary>
public class FBApi : SocialAPI
{
	public FBApi()
	{
		_social = Social.FB;
	}

	public override event avatarDelegate onAvatarLoaded;

	public void init()
	{
		Data.instance.friends.Clear();
		Game.instance.socialAPI = this;
		FB.Init(onInit);
	}

	private void onInit()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, onLogin);
	}

	private void onLogin(ILoginResult result)
	{
		// An error or a cancelled dialog ends the sign-in here; no key is requested.
		if (!string.IsNullOrEmpty(result.Error) || result.Cancelled) return;
		_id = long.Parse(AccessToken.CurrentAccessToken.UserId);
		_accessToken = AccessToken.CurrentAccessToken.TokenString;
		StartCoroutine(OnLoggedIn());
	}

	private IEnumerator OnLoggedIn()
	{
		// Messages.setCampaigns hides this overlay once campaigns arrive after login.
		if (!Application.isWebPlayer)
		{
			Game.instance.loadingScreen(true);
		}
		WWW www = new WWW("https://" + Game.host + "/tg/fb/authkey.php?accessToken=" + _accessToken);
		yield return www;
		// As for VK, only a 32-character reply is taken as the key.
		if (www.text.Length == 32)
		{
			_key = www.text;
			// Subscribed before the request, so the reply for the player's own id reaches
			// onUserAvatarLoaded.
			onAvatarLoaded += onUserAvatarLoaded;
			getAvatar(_id);
		}
	}

	public override void onUserAvatarLoaded(long userId, Texture2D texture, string name)
	{
		if (userId == _id)
		{
			// Unsubscribing keeps later avatar loads from calling login again.
			onAvatarLoaded -= onUserAvatarLoaded;
			MainUser.avaTex = texture;
			MainUser.name = name;
			Game.instance.login();
		}
	}

	public override void getAvatar(long id)
	{
		getAvatar(id, 200);
	}

	public void getAvatar(long id, int size)
	{
		WWW www = new WWW("https://graph.facebook.com/" + id + "?fields=name,picture.width(" + size + ")&access_token=" + _accessToken);
		StartCoroutine(waitAvatar(www, id));
	}

	/// <summary>
	/// The Graph API lists only the friends who use the app.
	/// </summary>
	public override void getAppFriends()
	{
		WWW www = new WWW("https://graph.facebook.com/me/friends?fields=name&access_token=" + _accessToken);
		StartCoroutine(waitAppFriends(www));
	}

	private IEnumerator waitAppFriends(WWW www)
	{
		yield return www;
		IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);
		List<Friend> friends = Data.instance.friends;
		// Friends are appended; init's Clear is what empties the list before a new sign-in.
		foreach (IDictionary item in (IList)response["data"])
		{
			Friend friend = new Friend();
			friend.social = (int)Social.FB;
			friend.socialId = long.Parse(item["id"].ToString());
			friend.name = item["name"].ToString();
			friends.Add(friend);
		}
		ServerAPI.getFriends(friends, (int)Social.FB);
	}

	private IEnumerator waitAvatar(WWW www, long id)
	{
		yield return www;
		IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);
		// On an error reply no event is raised, so for the player's own id Game.login is not
		// reached.
		if (response["error"] == null)
		{
			IDictionary picture = (IDictionary)((IDictionary)response["picture"])["data"];
			WWW www1 = new WWW(picture["url"].ToString());
			yield return www1;
			if (onAvatarLoaded != null)
			{
				onAvatarLoaded(id, www1.texture, response["name"].ToString());
			}
		}
	}
}
