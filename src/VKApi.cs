/*
 * Logs the player in through VK. init stores the id and token and starts OnLoggedIn, which fetches
 * a session key from the game host and then loads the player's own name and avatar.
 * onUserAvatarLoaded stores these and calls Game.instance.login. A separate chain fetches friends
 * who use the app, then their names and avatars, appends them to Data.instance.friends and reports
 * them to the server. Each web request runs in a coroutine that resumes when its response arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class VKApi : SocialAPI
{
    private string _auth_key;

    public VKApi()
    {
        _social = Social.VK;
    }

    // - Расширение SocialAPI -------------------------------------- //
    public override event avatarDelegate onAvatarLoaded;
    // -------------------------------------------------------------- //

    public void init(long id, string token, string auth_key = null)
	{
		Application.ExternalCall("console.log", "initVK");
		// Clears the list so a new login does not keep friends added by a previous one.
		Data.instance.friends.Clear();
        Debug.Log("initVK");
		_id = id;
		_accessToken = token;
        _auth_key = auth_key;
		StartCoroutine(OnLoggedIn());
	}

    public void checkPaiment(string info)
    {
        // The payment info is not read; the method only sends message 254 with code 1.
        ServerAPI.mess254(1);
    }

	private IEnumerator OnLoggedIn()
	{
		Application.ExternalCall("console.log", "OnLoggedIn");
		if (!Application.isWebPlayer)
        {
			Game.instance.loadingScreen(true);
		}
		WWW www=null;

        // Mobile builds and the editor exchange the access token for a key, while web builds send
        // the auth key and user id.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            www = new WWW("https://" + Game.host + "/tg/vk/authkey.php?accessToken=" + _accessToken);
        }
		else if (Application.isWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer)
		{
			Application.ExternalCall("console.log", "isWebPlayer");
			www = new WWW("https://" + Game.host + "/tg/vk/authkeyweb.php?auth=" + _auth_key + "&uid=" + _id);
		}

        yield return www;
		// Only a 32-character response is accepted as the key; any other response ends the
		// coroutine without logging in.
		if (www.text.Length == 32) {
			Application.ExternalCall("console.log", "key");
			_key = www.text;
			// The handler is subscribed before the request, and it unsubscribes itself once it
			// receives this user's id.
			onAvatarLoaded += onUserAvatarLoaded;
			getAvatar(_id);
		}
	}

	public override void onUserAvatarLoaded(long userId, Texture2D texture, string name)
	{
		Application.ExternalCall("console.log", "onUserAvatarLoaded");
		if (userId == _id)
		{
			onAvatarLoaded -= onUserAvatarLoaded;
            MainUser.avaTex = texture;
            MainUser.name = name;
			Game.instance.login();
		}
	}

    public override void getAvatar(long id)
    {
        Debug.Log("getAvatarVK");
		Application.ExternalCall("console.log", "getAvatarVK");
        WWW www = new WWW("https://api.vk.com/method/users.get?user_id=" + id + "&fields=photo_200&https=1&v=5.25");
        StartCoroutine(waitAvatar(www, id));
    }

    public override void getAppFriends()
    {
        WWW www = new WWW("https://api.vk.com/method/friends.getAppUsers?v=5.25&access_token=" + _accessToken);
        StartCoroutine(waitAppFriends(www));
    }

    private void getFriendsAvatars(List<long> friendIds)
    {
        string ids = string.Empty;
        foreach (long friendId in friendIds)
        {
            ids = ids + friendId + ",";
        }
        // Removes the trailing comma, e.g. ids 11 and 22 give "11,22".
        ids = ids.Substring(0, ids.Length - 1);
        WWW www = new WWW("https://api.vk.com/method/users.get?user_ids=" + ids + "&fields=photo_200&https=1&v=5.25&access_token=" + _accessToken);
        StartCoroutine(waitFriendsAvatars(www));
    }

    private IEnumerator waitFriendsAvatars(WWW www)
    {
        yield return www;
        IDictionary response = null;
        response = (IDictionary)MiniJSON.Json.Deserialize(www.text);
        List<Friend> friends = Data.instance.friends;
        foreach (IDictionary item in (IList)response["response"] ?? new ArrayList())
        {
            // Users without photo_200 are left out of the friend list.
            if (item["photo_200"] != null)
            {
                Friend friend = new Friend();
                friend.social = (int)Social.VK;
                friend.socialId = long.Parse(item["id"].ToString());
                friend.avatarURL = item["photo_200"].ToString();
                friend.name = item["first_name"].ToString() + " " + item["last_name"].ToString();
                friends.Add(friend);
            }
        }

        // Sends the whole shared list, including any entries already in it.
        ServerAPI.getFriends(friends, (int)Social.VK);
    }

    private IEnumerator waitAppFriends(WWW www)
    {
        yield return www;
        IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);
        List<long> ids = new List<long>();
        if (response["response"] != null)
        {
            // Each element is cast to long, and names and avatars are requested only when at least
            // one id was found.
            foreach (long id in (IList)response["response"])
            {
                ids.Add(id);
            }
            if (ids.Count > 0)
            {
                getFriendsAvatars(ids);
            }
        }
    }

    private IEnumerator waitAvatar(WWW www, long id)
    {
        yield return www;
        IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);
		Application.ExternalCall("console.log", "waitAvatar");
        if (response["error"] == null)
        {
            // Uses the first user in the response. The image is downloaded before the callback
            // fires with its texture and the first and last name joined by a space.
            IDictionary item = (IDictionary)((IList)response["response"])[0];
            string url = item["photo_200"].ToString();
            string name = item["first_name"].ToString() + " " + item["last_name"].ToString();
            
            WWW www1 = new WWW(url);
            yield return www1; 
            if (onAvatarLoaded != null) {
				Debug.Log ("onAvatarLoadedVK");
				Application.ExternalCall("console.log", "onAvatarLoadedVK");
                onAvatarLoaded(id, www1.texture, name);
			}
        }
    }
}
