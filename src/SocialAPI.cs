/*
 * Base class for social network logins. It holds the user id, session key, access token and
 * network that subclasses fill in, and its virtual members do nothing until overridden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SocialAPI : MonoBehaviour
{
    protected long _id;
    protected string _key;
    protected string _accessToken;
    protected Social _social;

	public virtual event avatarDelegate onAvatarLoaded;

	/// <summary>
	/// This method is private and not virtual, so subclasses declare their own login coroutine.
	/// </summary>
	private IEnumerator OnLoggedIn()
	{
		yield return null;
	}

    public virtual void getAppFriends()
    {
    }

	public virtual void onUserAvatarLoaded(long userId, Texture2D texture, string name)
	{
	}

    public virtual void getAvatar(long id)
    {
    }

    /// <summary>
    /// Signature for avatar callbacks: user id, loaded image and display name.
    /// </summary>
    public delegate void avatarDelegate(long userId, Texture2D texture, string name);

    public Social social { get { return _social; } }
    public long id      { get { return _id; } }
	public string key   { get { return _key; } }
	public string accessToken { get { return _accessToken; } }
}
