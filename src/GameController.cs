/*
 * Keeps the player's saved progress (cash, gold, XP, level, energy, score and power-up counts) in
 * PlayerPrefs and mirrors it into header texts and bars. setHeaderUI changes each stored value and
 * redraws its widget, and the public Update and buy methods route through it. Cash and gold gains
 * are animated: UpdateCash and UpdateGold set a target, Update counts the display up every 0.1 s,
 * then commits the gain through setHeaderUI. Menus and tasks are shown by switching CanvasGroups
 * on named objects, and Back moves from the visible menu to its parent. Start must seed defaults
 * and load the level XML before drawing the header, because the XP bar divides by xpNeeded.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public Text callback;
	public GameObject popup;
	public GameObject Claim;
	public Text PowerUpText;

	[Header("\tUI Level & XP ")]
	[Space(10f)]
	public Text lvlTxt;
	public int currentLvl;
	public Text xpText;
	public int currentXp;
	public int nextTargetXp;
	public Image xpBar;

	[Header("\tUI Energy ")]
	[Space(10f)]
	public int currentEnergy;
	public int TotalEnergy;
	public Image energyBar;

	[Space(10f)]
	[Header("\tUI Assets ")]
	public Text goldTxt;
	public Text cashTxt;
	public Text scoreTxt;
	public Text backBtnTxt;

	[Header("\tUI Menues ")]
	[Space(10f)]
	public GameObject GameUp;
	public GameObject GameOver;
	public GameObject[] Tasks;
	public GameObject[] Menues;
	public GameObject LiveDeerObj;

	public int xpNeeded;
	public int levelNo;

	private float timerCash;
	private float timerGold;

	public ParticleSystem CashEffect;
	public ParticleSystem GoldEffect;

	private int kills;
	private int cashTarget;
	private int cashCurrent;
	private int cashValue;
	private int goldTarget;
	private int goldCurrent;
	private int goldValue;
	private int xpTarget;
	private int xpCurrent;
	private int xpValue;
	private int lvlTarget;
	private int lvlCurrent;
	private int lvlValue;
	private bool isCounter;
	private bool isCashUpdated;
	private bool isGoldUpdated;
	private bool isXpUpdated;
	private bool isLevelUpdated;

	/// <summary>
	/// Copies xp_need and player_level from the element named "xp_" plus the saved curr_lvl, so
	/// level 3 matches "xp_3". Levels are read from the last child of the document's last child. If
	/// no element matches, xpNeeded and levelNo keep their earlier values, and int.Parse throws on
	/// non-numeric text.
	/// </summary>
	private void readingXmlData(string file) {
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while the string is loaded.
		doc.XmlResolver = null;
		doc.LoadXml(file);
		XmlNode levels = doc.LastChild.LastChild;
		int count = levels.ChildNodes.Count;
		for (int i = 0; i < count; i++) {
			XmlNode levelNode = levels.ChildNodes.Item(i);
			if (levelNode.Name.Equals("xp_" + PlayerPrefs.GetInt("curr_lvl").ToString())) {
				for (int j = 0; j < levelNode.ChildNodes.Count; j++) {
					XmlNode child = levelNode.ChildNodes.Item(j);
					if (child.Name == "xp_need") {
						xpNeeded = int.Parse(child.InnerText);
					} else if (child.Name == "player_level") {
						levelNo = int.Parse(child.InnerText);
					}
				}
			}
		}
	}

	private string GetiPhoneDocumentsPath() {
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		path = path.Substring(0, path.LastIndexOf('/'));
		return path + "/Documents";
	}

	/// <summary>
	/// Writes only keys that are absent, so an existing save is never overwritten; a new install
	/// starts with 20 gold, 500 cash, 10 of 10 energy, 0 XP and level 1.
	/// </summary>
	private void setDefaultGamePrefs() {
		if (!PlayerPrefs.HasKey("hunt")) {
			PlayerPrefs.SetInt("hunt", 0);
		}
		if (!PlayerPrefs.HasKey("total_gold")) {
			PlayerPrefs.SetInt("total_gold", 20);
		}
		if (!PlayerPrefs.HasKey("total_cash")) {
			PlayerPrefs.SetInt("total_cash", 500);
		}
		if (!PlayerPrefs.HasKey("total_energy")) {
			PlayerPrefs.SetInt("total_energy", 10);
		}
		if (!PlayerPrefs.HasKey("curr_energy")) {
			PlayerPrefs.SetInt("curr_energy", 10);
		}
		if (!PlayerPrefs.HasKey("curr_xp")) {
			PlayerPrefs.SetInt("curr_xp", 0);
		}
		if (!PlayerPrefs.HasKey("curr_lvl")) {
			PlayerPrefs.SetInt("curr_lvl", 1);
		}
	}

	/// <summary>
	/// type picks the stored value to change; value is added (subtracted for energy) and the widget
	/// redrawn, so a value of 0 only redraws. An unknown type does nothing. HP, Armor and Missile
	/// ignore value because their callers have already stored the new count.
	/// </summary>
	private void setHeaderUI(string type, int value) {
		if (type == "lvl") {
			PlayerPrefs.SetInt("curr_lvl", PlayerPrefs.GetInt("curr_lvl") + value);
			currentLvl = PlayerPrefs.GetInt("curr_lvl");
			lvlTxt.text = currentLvl.ToString();
		}
		if (type == "xp") {
			PlayerPrefs.SetInt("curr_xp", PlayerPrefs.GetInt("curr_xp") + value);
			currentXp = PlayerPrefs.GetInt("curr_xp");
			nextTargetXp = xpNeeded;
			xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
			xpBar.fillAmount = currentXp * 1f / nextTargetXp;
			// Level-up example: with 100 needed and 90 stored, gaining 30 gives 120, so 20 is
			// carried over, the level rises by one and the threshold for the new level is read.
			if (currentXp >= nextTargetXp) {
				int remainingXp = currentXp - nextTargetXp;
				PlayerPrefs.SetInt("curr_xp", remainingXp);
				currentXp = PlayerPrefs.GetInt("curr_xp");
				// The redraw runs before the level changes, and the XML is read only after the
				// level rises, because readingXmlData looks its row up by curr_lvl.
				setHeaderUI("xp", 0);
				setHeaderUI("lvl", 1);
				TextAsset levelData = Resources.Load("CustomData/PlayerLevels") as TextAsset;
				readingXmlData(levelData.text);
				nextTargetXp = xpNeeded;
				xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
				xpBar.fillAmount = currentXp * 1f / nextTargetXp;
			}
		}
		if (type == "gold") {
			PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + value);
			goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
		}
		if (type == "cash") {
			PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + value);
			cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
		}
		// Energy is spent by subtracting value. A negative result resets the store to 10, so
		// holding 0 and spending 1 gives -1 and then 10. The bar shows current over total.
		if (type == "energy") {
			PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") - value);
			currentEnergy = PlayerPrefs.GetInt("curr_energy");
			TotalEnergy = PlayerPrefs.GetInt("total_energy");
			if (currentEnergy < 0) {
				PlayerPrefs.SetInt("curr_energy", 10);
				currentEnergy = PlayerPrefs.GetInt("curr_energy");
				setHeaderUI("energy", 0);
			}
			energyBar.fillAmount = currentEnergy * 1f / TotalEnergy;
		}
		if (type == "score") {
			// player_score has no default; PlayerPrefs.GetInt gives 0 for a missing key, so the
			// first score starts from 0.
			PlayerPrefs.SetInt("player_score", PlayerPrefs.GetInt("player_score") + value);
			scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
		}
		if (type == "HP") {
			PowerUpText.text = PlayerPrefs.GetInt("HealthPack").ToString();
			cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
		}
		if (type == "Armor") {
			PowerUpText.text = PlayerPrefs.GetInt("Armor").ToString();
			cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
		}
		if (type == "Missile") {
			PowerUpText.text = PlayerPrefs.GetInt("Missile").ToString();
			cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
		}
	}

	/// <summary>
	/// Order matters: defaults first, then the level table, then the header, since the header reads
	/// both.
	/// </summary>
	private void Start() {
		GameConstants constants = new GameConstants();
		setDefaultGamePrefs();
		TextAsset levelData = Resources.Load("CustomData/PlayerLevels") as TextAsset;
		readingXmlData(levelData.text);
		// An empty name hides every task.
		OpenTask(string.Empty);
		OpenMenu("MainMenu");
		setHeaderUI("cash", 0);
		setHeaderUI("gold", 0);
		setHeaderUI("xp", 0);
		setHeaderUI("energy", 0);
		setHeaderUI("lvl", 0);
		setHeaderUI("score", 0);
		// GameStatus decides whether a result overlay is placed over level selection; each overlay
		// is parented here with worldPositionStays false so it keeps its local layout.
		if (PlayerPrefs.GetString("GameStatus").Equals("GameUp")) {
			OpenMenu("LevelSelection");
			GameObject gameUpMenu = Instantiate<GameObject>(this.GameUp);
			gameUpMenu.name = "GameUp Menu";
			gameUpMenu.transform.SetParent(gameObject.transform, false);
		} else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver")) {
			OpenMenu("LevelSelection");
			GameObject gameOverMenu = Instantiate<GameObject>(this.GameOver);
			gameOverMenu.name = "GameUp Menu";
			gameOverMenu.transform.SetParent(gameObject.transform, false);
		}
		// With vSyncCount 0 the frame rate is no longer tied to the display refresh.
		QualitySettings.vSyncCount = 0;
		AllAds.Instance.showBanner();
	}

	/// <summary>
	/// Both particle systems are stopped so they play only while a count-up is running.
	/// </summary>
	private void OnEnable() {
		CashEffect.Stop();
		GoldEffect.Stop();
	}

	private void Update() {
		// The Find on "Exit" stops repeated Escape presses from stacking several exit popups.
		if (Input.GetKeyUp(KeyCode.Escape) && !GameObject.Find("Exit")) {
			GameObject exitPopup = Instantiate<GameObject>(popup);
			exitPopup.name = "Exit";
			exitPopup.GetComponent<RectTransform>().SetParent(transform, false);
			AllAds.Instance.ShowUnityAds();
			exitPopup.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
			Claim.SetActive(false);
		}
		// Every 0.1 s the shown cash rises by 10 and the shown gold by 1, so a gain of 50 cash
		// takes five ticks. The stored total changes only when the display reaches its target, in
		// one setHeaderUI call with the summed gain. Cash can step past a target that is not a
		// multiple of 10, but the final text comes from the stored total.
		if (isCounter) {
			timerCash += Time.deltaTime;
			timerGold += Time.deltaTime;
			if (isCashUpdated) {
				if (timerCash >= 0.1f) {
					timerCash = 0f;
					cashCurrent += 10;
					cashTxt.color = Color.cyan;
					cashTxt.text = cashCurrent.ToString();
				}
				if (cashCurrent >= cashTarget) {
					isCashUpdated = false;
					setHeaderUI("cash", cashValue);
					cashTxt.color = Color.white;
					cashTarget = 0;
					cashValue = 0;
					CashEffect.Stop();
				}
			}
			if (isGoldUpdated) {
				if (timerGold >= 0.1f) {
					timerGold = 0f;
					goldCurrent++;
					goldTxt.color = Color.cyan;
					goldTxt.text = goldCurrent.ToString();
				}
				if (goldCurrent >= goldTarget) {
					isGoldUpdated = false;
					setHeaderUI("gold", goldValue);
					goldTxt.color = Color.white;
					goldTarget = 0;
					goldValue = 0;
					GoldEffect.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Shows the task whose name matches and hides the rest. Hidden tasks stay active but become
	/// invisible and take no clicks. Every entry needs a CanvasGroup.
	/// </summary>
	public void OpenTask(string name) {
		foreach (GameObject task in Tasks) {
			if (task.name == name) {
				CanvasGroup shown = task.GetComponent<CanvasGroup>();
				shown.alpha = 1f;
				shown.interactable = true;
				shown.blocksRaycasts = true;
			} else {
				CanvasGroup hidden = task.GetComponent<CanvasGroup>();
				hidden.alpha = 0f;
				hidden.interactable = false;
				hidden.blocksRaycasts = false;
			}
		}
	}

	/// <summary>
	/// Works like OpenTask, and also labels the back button "Exit" on MainMenu and "Back"
	/// elsewhere. LiveDeerObj is active only on LevelSelection.
	/// </summary>
	public void OpenMenu(string name) {
		foreach (GameObject menu in Menues) {
			if (menu.name == name) {
				CanvasGroup shown = menu.GetComponent<CanvasGroup>();
				shown.alpha = 1f;
				shown.interactable = true;
				shown.blocksRaycasts = true;
				if (menu.name == "MainMenu") {
					backBtnTxt.text = "Exit";
				} else {
					backBtnTxt.text = "Back";
				}
				if (menu.name == "LevelSelection") {
					LiveDeerObj.SetActive(true);
				} else {
					LiveDeerObj.SetActive(false);
				}
			} else {
				CanvasGroup hidden = menu.GetComponent<CanvasGroup>();
				hidden.alpha = 0f;
				hidden.interactable = false;
				hidden.blocksRaycasts = false;
			}
		}
	}

	/// <summary>
	/// Finds the menu at full alpha, opens its parent and sends a screen view. Each break is
	/// needed: OpenMenu changes the alphas, so without it the loop could reach the newly shown menu
	/// and go back a second step.
	/// </summary>
	public void Back() {
		foreach (GameObject menu in Menues) {
			if (menu.GetComponent<CanvasGroup>().alpha == 1f) {
				Debug.Log("Yess hogya kam");
				if (menu.name == "MainMenu") {
					// On the main menu the exit popup opens only if an object named ExitBtn
					// exists.
					if (GameObject.Find("ExitBtn")) {
						AllAds.Instance.ShowUnityAds();
						Debug.Log("Exit Button Pressed");
						GameObject exitPopup = Instantiate<GameObject>(popup);
						exitPopup.name = "Exit";
						exitPopup.GetComponent<RectTransform>().SetParent(transform, false);
						exitPopup.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
						Claim.SetActive(false);
					}
					break;
				}
				if (menu.name == "SeasonSelection") {
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "LevelSelection") {
					OpenMenu("SeasonSelection");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Season Screen");
					break;
				}
				if (menu.name == "Tasks") {
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "GunStore") {
					OpenMenu("LevelSelection");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Level Selection Screen");
					break;
				}
				if (menu.name == "GameStore") {
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "HealthPacks") {
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "Settings") {
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "DailySpin") {
					AllAds.Instance.ShowUnityAds();
					OpenMenu("MainMenu");
					Claim.SetActive(false);
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				if (menu.name == "MoreGames") {
					AllAds.Instance.ShowUnityAds();
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
			}
		}
	}

	/// <summary>
	/// The saved "hunt" total grows for good, while kills counts only this instance's hunts. The
	/// new total is broadcast as UpdateKills to this object and its children, and no receiver is
	/// required.
	/// </summary>
	public void Hunt() {
		PlayerPrefs.SetInt("hunt", PlayerPrefs.GetInt("hunt") + 1);
		kills++;
		callback.text = "Killed : " + kills.ToString();
		BroadcastMessage("UpdateKills", PlayerPrefs.GetInt("hunt"), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Stores the new count first, then setHeaderUI redraws it from PlayerPrefs.
	/// </summary>
	public void UpdateHp(int inc) {
		int healthPacks = PlayerPrefs.GetInt("HealthPack") + inc;
		PlayerPrefs.SetInt("HealthPack", healthPacks);
		setHeaderUI("HP", inc);
	}

	public void UpdateArm(int inc) {
		int armor = PlayerPrefs.GetInt("Armor") + inc;
		PlayerPrefs.SetInt("Armor", armor);
		setHeaderUI("Armor", inc);
	}

	public void UpdateMissile(int inc) {
		int missiles = PlayerPrefs.GetInt("Missile") + inc;
		PlayerPrefs.SetInt("Missile", missiles);
		setHeaderUI("Missile", inc);
	}

	/// <summary>
	/// The target is the stored total plus the gain still waiting and this gain: stored 500, inc
	/// 200 gives a target of 700. A further 100 before the count-up ends makes the target 800 and
	/// cashValue 300.
	/// </summary>
	public void UpdateCash(int inc) {
		isCounter = true;
		// A count-up that is still running goes on, and its amount is stored with this one.
		if (!isCashUpdated) {
			cashCurrent = PlayerPrefs.GetInt("total_cash", 500);
		}
		cashTarget = PlayerPrefs.GetInt("total_cash", 500) + cashValue + inc;
		isCashUpdated = true;
		cashValue += inc;
		CashEffect.Play();
	}

	/// <summary>
	/// Matches UpdateCash: gold gains made during a count-up add up in goldValue and are stored
	/// together when it ends.
	/// </summary>
	public void UpdateGold(int inc) {
		isCounter = true;
		if (!isGoldUpdated) {
			goldCurrent = PlayerPrefs.GetInt("total_gold");
		}
		goldTarget = PlayerPrefs.GetInt("total_gold") + goldValue + inc;
		goldValue += inc;
		isGoldUpdated = true;
		GoldEffect.Play();
	}

	public void UpdateEnergy(int inc) {
		setHeaderUI("energy", inc);
	}

	/// <summary>
	/// Picks one of three popups, depending on whether energy is below 10 and cash is at least 100;
	/// no stored value changes here.
	/// </summary>
	public void PurchaseEnergy() {
		if (PlayerPrefs.GetInt("curr_energy") < 10) {
			print("Energy : " + PlayerPrefs.GetInt("curr_energy"));
			if (PlayerPrefs.GetInt("total_cash") >= 100) {
				GameObject purchasePopup = Instantiate<GameObject>(popup);
				purchasePopup.name = "EnergyPurchase";
				purchasePopup.GetComponent<PopUp>().setPopUp("Purchase Energy", "Click 'OK' to purchase 1 Energy for 100 Cash.", "OK", "energyPurchase");
				purchasePopup.gameObject.transform.SetParent(gameObject.transform, false);
			} else {
				GameObject noCashPopup = Instantiate<GameObject>(popup);
				noCashPopup.name = "NotEnoughCash";
				noCashPopup.GetComponent<PopUp>().setPopUp("Insufficient Cash", "Do you want to purchase Cash Packs?", "Store", "nocash");
				noCashPopup.gameObject.transform.SetParent(gameObject.transform, false);
			}
		} else {
			GameObject fullPopup = Instantiate<GameObject>(popup);
			fullPopup.name = "EnergyPurchase";
			fullPopup.GetComponent<PopUp>().setPopUp("Energy FULL", "Get Back into the Action!", "OK", "ok");
			fullPopup.gameObject.transform.SetParent(gameObject.transform, false);
		}
	}

	/// <summary>
	/// Adds exactly one energy with no upper limit, then redraws the bar.
	/// </summary>
	public void EnergyAdd(int inc) {
		PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") + 1);
		setHeaderUI("energy", 0);
	}

	public void UpdateXP(int inc) {
		setHeaderUI("xp", inc);
	}

	/// <summary>
	/// inc is added to the level, and the callback text shows it.
	/// </summary>
	public void UpdateLevel(int inc) {
		callback.text = "Level " + inc + " Up";
		setHeaderUI("lvl", inc);
	}

	public void UpdateScore(int inc) {
		setHeaderUI("score", inc);
	}

	/// <summary>
	/// Deducts only when affordable: cash 500 and cost 100 leave 400 and return true; cost 600
	/// returns false and changes nothing. The header updates at once, with no count-up.
	/// </summary>
	public bool buyFromCash(int cost) {
		if (cost <= PlayerPrefs.GetInt("total_cash")) {
			PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - cost);
			setHeaderUI("cash", 0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule as buyFromCash, applied to the saved gold total.
	/// </summary>
	public bool buyFromGold(int cost) {
		if (cost <= PlayerPrefs.GetInt("total_gold")) {
			PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - cost);
			setHeaderUI("gold", 0);
			return true;
		}
		return false;
	}
}
