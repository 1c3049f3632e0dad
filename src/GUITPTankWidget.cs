/*
 * Fills a tank card from an owned Tank, a bare InfoTank or a FriendTank, and each overload stores
 * its source in its own field. The Tank and FriendTank overloads also show a gold star with a
 * special name color for premium tanks, or a partly filled star otherwise. The InfoTank overload
 * sets only the level, name and icon. onClick plays the click sound unless playSound was cleared,
 * then resets it so that only one click stays silent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITPTankWidget : MonoBehaviour
{
	public Tank tank;
	public FriendTank friendTank;
	public InfoTank infoTank;

	public Text levelText;
	public Text nameText;
	public Image tankSprite;

	public Image starGoldSprite;
	public Image starFillSprite;

	public bool playSound = true;

	public void init(Tank ptank){
		tank = ptank;
		levelText.text = Data.getRomeLevel (tank.infoTank.level);
		nameText.text = tank.infoTank.campaign == 2 && Localization.instance.language == "Russian"?Localization.instance.Get (tank.infoTank.name):tank.infoTank.name;

		if(tank.infoTank.isPremium){
			starFillSprite.gameObject.SetActive (false);
			starGoldSprite.gameObject.SetActive (true);
			nameText.color = Data.HexToColor ("F7BE4C");
		}else{
			// starGoldSprite is null-checked only here, so a card without a gold star can show
			// only non-premium tanks.
			if(starGoldSprite){
				starGoldSprite.gameObject.SetActive (false);
			}
			starFillSprite.gameObject.SetActive (true);
			// Six upgrade steps fill the star; for example, damageLevel 2 and hpLevel 1 gives 3/6
			// = 0.5.
			starFillSprite.fillAmount = (tank.damageLevel+tank.hpLevel)/6f;
			nameText.color = Color.white;
		}

		// Joining the parent's ToggleGroup lets only one card in the group stay selected.
		if (GetComponent<Toggle> ()) {
			GetComponent<Toggle>().group = transform.parent.GetComponent<ToggleGroup>();
		}

		string spriteName = "GUI/TanksIcons/" + Data.getCampName (tank.infoTank.campaign) + "/" + tank.infoTank.name;
		tankSprite.sprite = Resources.Load<Sprite> (spriteName);
	}

    public void init(InfoTank ft)
    {
        infoTank = ft;

        levelText.text = Data.getRomeLevel(infoTank.level);
        nameText.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;

        string spriteName = "GUI/TanksIcons/" + Data.getCampName(infoTank.campaign) + "/" + infoTank.name;
        tankSprite.sprite = Resources.Load<Sprite>(spriteName);
    }

    public void init(FriendTank ft){
		friendTank = ft;

		if(friendTank.infoTank.isPremium){
			starFillSprite.gameObject.SetActive (false);
			starGoldSprite.gameObject.SetActive (true);
			nameText.color = Data.HexToColor ("F7BE4C");
		}else{
			if(starGoldSprite){
				starGoldSprite.gameObject.SetActive (false);
			}
			starFillSprite.gameObject.SetActive (true);
			// For friend tanks, the single garde value drives the same six-step fill.
			starFillSprite.fillAmount = friendTank.garde/6f;
			nameText.color = Color.white;
		}

		levelText.text = Data.getRomeLevel (friendTank.infoTank.level);
		nameText.text = friendTank.infoTank.campaign == 2 && Localization.instance.language == "Russian"?Localization.instance.Get (friendTank.infoTank.name):friendTank.infoTank.name;

		string spriteName = "GUI/TanksIcons/" + Data.getCampName (friendTank.infoTank.campaign) + "/" + friendTank.infoTank.name;
		tankSprite.sprite = Resources.Load<Sprite> (spriteName);
	}

	public void onClick(){
		if (playSound) {
			ClickSound.play ();
		}
		playSound = true;
	}
}
