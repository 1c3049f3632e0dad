/*
 * Shows one friend: init uses the friend's cached avatar or asks the FB or VK API for it, and a
 * click sends server code 8 with the friend's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFriendView : MonoBehaviour {
	public Friend friend;
	public RawImage avaImage;

	public void init(Friend f){
		friend = f;
		// No request goes out when the texture is already cached, so rebuilt lists reuse it.
		if (friend.texture == null) {
			if(friend.social == (int)Social.FB){
				FBApi fbApi = Game.instance.gameObject.GetComponent<FBApi>();
				fbApi.onAvatarLoaded += onUserAvatarLoaded;
				// Facebook requests pass 100 as a second argument.
				fbApi.getAvatar (friend.socialId, 100);
			}else if(friend.social == (int)Social.VK){
				VKApi vkApi = Game.instance.gameObject.GetComponent<VKApi>();
				vkApi.onAvatarLoaded += onUserAvatarLoaded;
				vkApi.getAvatar(friend.socialId);
			}
		} else {
			avaImage.texture = friend.texture;
		}
	}

	public void onClick(){
		ClickSound.play ();
		ServerAPI.mess255 (8, friend.id);
	}

	public void onUserAvatarLoaded(long userId, Texture2D texture, string name){
		// Replies for other users are ignored, and the handler stays subscribed until its own
		// avatar arrives.
		if (userId == friend.socialId && texture != null) {
			// The texture is stored on the Friend, so later views of this friend skip the request.
			friend.texture = texture;
			avaImage.texture = texture;
			if(friend.social == (int)Social.FB){
				FBApi fbApi = Game.instance.gameObject.GetComponent<FBApi>();
				fbApi.onAvatarLoaded -= onUserAvatarLoaded;
			}else if(friend.social == (int)Social.VK){
				VKApi vkApi = Game.instance.gameObject.GetComponent<VKApi>();
				vkApi.onAvatarLoaded -= onUserAvatarLoaded;
			}
		}
	}
}
