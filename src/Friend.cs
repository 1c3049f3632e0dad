using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A friend from the social network who plays too; id is the server's player id, known once the
/// server has matched the social id.
/// </summary>
public class Friend {
	public long id;
	public int social;
	public long socialId;
	public string name;
	public string avatarURL;
	public Texture2D texture;
	public int rating;
	public int place;
	public List<FriendCampaign> friendCampaigns = new List<FriendCampaign>();
}
