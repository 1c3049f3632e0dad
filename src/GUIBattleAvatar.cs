/*
 * Fills a battle-side avatar in Start. isLeft picks battle campaign 0, otherwise 1. When nation is
 * 0, it shows a social avatar: the main user's cached texture if the ids match, otherwise one
 * requested from the FB or VK API. For any other nation it loads a nation picture from Resources.
 * onUserAvatarLoaded accepts only the stored socialId and then unsubscribes, and OnDestroy removes
 * the handler from both APIs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleAvatar : MonoBehaviour {
	public RawImage uiTexture;
	public bool isLeft;
	private long socialId;
	// Use this for initialization
	void Start () {
		if (!(Messages.instance.battleCampaigns == null)) {
			if(Messages.instance.nation==0){
				BattleCampaign campaign = null;
				
				if (isLeft) {
					campaign = Messages.instance.battleCampaigns [0];
				} else {
					campaign = Messages.instance.battleCampaigns [1];
				}
				
				socialId = campaign.socialId;
				// The local player's own avatar is already loaded, so no request is made.
				if (campaign.social == MainUser.social && campaign.socialId == MainUser.socialId) {
					uiTexture.texture = MainUser.avaTex;
				} else {
					if (campaign.social == (int)Social.FB) {
						FBApi fbApi = Game.instance.gameObject.GetComponent<FBApi> ();
						// The handler stays subscribed until an avatar for socialId arrives or
						// this avatar is destroyed; replies for other ids are ignored.
						fbApi.onAvatarLoaded += onUserAvatarLoaded;
						fbApi.getAvatar (socialId);
					} else if (campaign.social == (int)Social.VK) {
						VKApi vkApi = Game.instance.gameObject.GetComponent<VKApi> ();
						vkApi.onAvatarLoaded += onUserAvatarLoaded;
						vkApi.getAvatar (socialId);
					}
				}
			}else{
				string avaName = null;
				// Only the left side with a campaign uses that campaign's type; the right side
				// falls back to the current nation.
				if(isLeft && Messages.instance.battleCampaigns[0].campaign!=null){
					avaName = getAvaName(Messages.instance.battleCampaigns[0].campaign.type);
				}else{
					avaName = getAvaName(Messages.instance.nation);
				}
				// An unmapped id yields null and leaves the texture as it was.
				if(avaName!=null){
					string path = "GUI/Avatars/"+avaName;
					Texture2D texture = Resources.Load<Texture2D>(path);
					uiTexture.texture = texture;
				}

			}
		}
	}

	/// <summary>
	/// Maps 1 to 5 to avatar resource names; any other id gives null.
	/// </summary>
	private string getAvaName(int campId){
		switch(campId){
			case 1: return "REICHAvatar";
			case 2: return "USSRAvatar";
			case 3: return "USAAvatar";
			case 4: return "FRANCEAvatar";
			case 5: return "UKAvatar";
		}
		return null;
	}

	public void onUserAvatarLoaded(long userId, Texture2D texture,string name){
		if (userId == socialId && texture != null) {
			uiTexture.texture = texture;
			BattleCampaign campaign = null;
			
			if (isLeft) {
				campaign = Messages.instance.battleCampaigns [0];
			} else {
				campaign = Messages.instance.battleCampaigns [1];
			}
			// The check on Game.instance keeps the unsubscribe from running against a missing game
			// object.
			if (Game.instance != null) {
				if (campaign.social == (int)Social.FB) {
					FBApi fbApi = Game.instance.gameObject.GetComponent<FBApi> ();
					fbApi.onAvatarLoaded -= onUserAvatarLoaded;
				} else {
					VKApi vkApi = Game.instance.gameObject.GetComponent<VKApi> ();
					vkApi.onAvatarLoaded -= onUserAvatarLoaded;
				}
			}
		}
	}

	void OnDestroy(){
		if (Game.instance != null) {
			Game.instance.gameObject.GetComponent<FBApi> ().onAvatarLoaded -= onUserAvatarLoaded;
			Game.instance.gameObject.GetComponent<VKApi> ().onAvatarLoaded -= onUserAvatarLoaded;
		}
	}
}
