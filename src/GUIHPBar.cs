/*
 * A floating HP bar over a tank. init reads the tank's state, hitDamage and addHp refresh the bar
 * and spawn a rising number, and LateUpdate keeps the bar over the tank's top transform each
 * frame. The methods read hp from tc.battleTank, so the tank must already hold its new value when
 * they are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIHPBar : MonoBehaviour {
	public Scrollbar progress;
	public Image starSprite;
	public Text hpLabel;
	public Text tankLabel;

	public Image fillSprite;
	private TankController tc;
	public Transform target;
	public GameObject damageLabel;
	public GameObject star;
	public GameObject premStar;
	public GameObject track;

	private Camera mainCam;
	private RectTransform rectT;
	private RectTransform pRectT;
	private bool isDamage;

	// Use this for initialization
	void Start () {
		rectT=GetComponent<RectTransform>();
		pRectT=transform.parent.GetComponent<RectTransform>();
		mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera> ();
	}

	public void init(TankController t){
		tc = t;
		target = tc.top;
		// The track icon is only turned on here for an immobilised tank.
		if(tc.battleTank.imobilizedTurns>0){
			track.SetActive(true);
		}
		// Fill is the HP share, for example 30 of 120 gives 0.25.
		progress.size = (float)tc.battleTank.hp / (float)tc.battleTank.maxHp;
		hpLabel.text = ""+tc.battleTank.hp;
		tankLabel.text = tc.battleTank.infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get (tc.battleTank.infoTank.name) : tc.battleTank.infoTank.name;
		if (tc.battleTank.infoTank.isPremium) {
			star.SetActive (false);
			premStar.SetActive (true);
		} else {
			// Six star levels fill the star, so level 3 fills it halfway.
			starSprite.fillAmount = tc.battleTank.starLevel/6f;
			star.SetActive (true);
			premStar.SetActive (false);
		}
		// Bars of tanks not in the user's campaign get a different fill colour.
		if (!tc.battleTank.isUserCampaign) {
			fillSprite.color = Data.HexToColor ("c00202");
		}
		if (tc.battleTank.isDead) {
			gameObject.SetActive(false);
		}
	}

	public void hitDamage(int damage){
		// The damage argument only sets the label text; the bar uses the tank's current hp.
		progress.size = (float)tc.battleTank.hp / (float)tc.battleTank.maxHp;
		hpLabel.text = ""+tc.battleTank.hp;
		GameObject l = Instantiate (damageLabel);
		// The label stays a child of the bar, so it follows the tank while it floats.
		l.transform.parent = transform;
		l.transform.localPosition = new Vector3 (0f, 13f, 0f);
		l.transform.localScale = new Vector3 (1f, 1f, 1f);
		l.GetComponent<Text> ().text = "-" + damage;
		if (tc.battleTank.isDead) {
			// Only the cont child is hidden for a dead tank, so the damage number still shows.
			transform.FindChild("cont").gameObject.SetActive(false);
		}
	}

	public void addHp(int damage){
		progress.size = (float)tc.battleTank.hp / (float)tc.battleTank.maxHp;
		hpLabel.text = ""+tc.battleTank.hp;
		GameObject l = Instantiate (damageLabel);
		l.transform.parent = transform;
		l.transform.localPosition = new Vector3 (0f, 13f, 0f);
		l.transform.localScale = new Vector3 (1f, 1f, 1f);
		// The parent property keeps world position, so the heal label stays where it spawned
		// instead of following the bar.
		l.transform.parent = transform.parent;
		l.GetComponent<Text> ().color = new Color(0f,0.8156863f,0f);
		l.GetComponent<Text> ().text = "+" + damage;
	}

	public void setActive(bool isActive){
		if (isActive) {
			tankLabel.color = new Color (1f, 0.7019608f, 0.16078432f);
		} else {
			tankLabel.color = Color.white;
		}
	}

	/// <summary>
	/// The position is set in LateUpdate, after the tank has moved this frame, so the bar doesn't
	/// lag by a frame.
	/// </summary>
	void LateUpdate () {
		if (target != null) {
			Vector2 pos = mainCam.WorldToScreenPoint (target.position);
			// Converts screen pixels to canvas units using only the width; a parent 800 wide on a
			// 1600-pixel screen gives 0.5, so the point (400, 300) becomes (200, 150).
			float scale=pRectT.rect.width/Screen.width;

			pos*=scale;
			// The screen origin is bottom-left, so this position lines up only when the bar's
			// anchors are at the parent's lower-left.
			rectT.anchoredPosition=pos;
		}
	}
}
