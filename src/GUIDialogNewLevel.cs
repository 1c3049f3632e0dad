/*
 * Congratulation dialog for a campaign that reached a new level. init writes the level into the
 * text and shows the image for the campaign type. Share posts through whichever social network
 * Game's socialAPI reports. On Facebook it shares a link with a nation-specific picture and text,
 * and ShareCallback then sends a server message and closes the dialog. On VK it builds a
 * JavaScript wall.post call and evaluates it in the hosting page.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDialogNewLevel : MonoBehaviour {
	public Text descr;
	public GameObject[] images;
	private Campaign campaign;

	public void init(Campaign camp){
		campaign = camp;
		descr.text = Localization.instance.Get("newLevelDESCR").Replace("%1",camp.level.ToString());
		// Type 1 shows images[0]; the other images keep the state they already have.
		images[camp.type-1].SetActive(true);
	}
	
	public void onOk(){
		ClickSound.play();
		Destroy(gameObject);
	}
	public void onShare(){
		ClickSound.play();
		if(Game.instance.socialAPI.social == Social.FB) {
			string path = string.Empty;
			string level = string.Empty;
			// A type other than 1 to 3 has no picture, and the link is shared without one.
			switch(campaign.type) {
				case 1:
					path = "https://game.example/tg/img/G_EN.png";
					level = " for the Germany!";
					break;
				case 2:
					path = "https://game.example/tg/img/R_EN.png";
					level = " for the USSR!";
					break;
				case 3:
					path = "https://game.example/tg/img/US_EN.png";
					level = " for the USA!";
					break;
			}

			// An empty path passes null as the picture, and ShareCallback runs when the share
			// finishes.
			Facebook.Unity.FB.ShareLink(
				new System.Uri("https://fb.me/YOUR_APP_LINK_ID"),
				"Tanks and Generals",
				"I have reached level " + campaign.level + level,
				path == string.Empty ? null : new System.Uri(path),
				ShareCallback
				);
		} else if(Game.instance.socialAPI.social == Social.VK) {
			string path = string.Empty;
			string level = string.Empty;

			switch(campaign.type) {
				case 1:
					path = "photo-00000000_000000001";
					level = " за Германию!";
					break;
				case 2:
					path = "photo-00000000_000000002";
					level = " за СССР!";
					break;
				case 3:
					path = "photo-00000000_000000003";
					level = " за США!";
					break;
			}
			// The post is built as JavaScript source with the level and nation text inlined; an
			// unmatched type leaves the attachment empty.
			string message = "VK.api('wall.post',{" +
				"ovner_id:'" + MainUser.socialId + "'," +
				"message:'Я достиг " + campaign.level+" уровня"+level+" https://community.example/tanks_and_generals'," +
				"attachments:'" + path + "'" +
				"});";
			// Nothing comes back from the page, so on VK the dialog stays open and no server
			// message is sent here.
			Application.ExternalEval(message);
		}
	}

	/// <summary>
	/// The reward request is sent when there is no error and no cancel, with or without a post id.
	/// </summary>
	void ShareCallback(Facebook.Unity.IShareResult result) {
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: "+result.Error);
		}
		else if (!string.IsNullOrEmpty(result.PostId))
		{
			ServerAPI.mess254(4);
			Debug.Log(result.PostId);
		}
		else
		{
			ServerAPI.mess254(4);
			Debug.Log("ShareLink success!");
		}

		// The dialog closes in every outcome, including cancel and error.
		Destroy(gameObject);
	}
}
