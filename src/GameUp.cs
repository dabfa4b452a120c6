/*
 * Shows the results of a level after the scene change and pays out the rewards. Start reads
 * "GameStatus", which GamePlayController writes. On "GameUp" it fills in the reward texts, credits
 * XP and score through GameController and starts the XP bar animation that Update runs. On
 * "GameOver" it shows only the bonus and score and offers Collect at once. Collect and Continue
 * both clear isOver and call reset, which updates records, deletes the level's keys, may show the
 * review prompt and destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUp : MonoBehaviour
{
    public GameController GameC;

    public Text LevelRewardCash;
    public Text LevelRewardGold;
    public Text BonusRewardCash;
    public Text XPReward;
    public Text XPNeededTxt;
    public Text LvLTxt;
    public Text ScoreTxt;


    public int cashreward;
    public int goldreward;
    public int bonus;
    public int xp;
    public int score;
    string series;

    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;
    public int xpBoost;
    public int targetXp;

    bool isBoost = false;
    GoogleAnalyticsV4 googleAnalytics;
    float timer;
    private void OnEnable()
    {
      
    }

    private void Start()
    {
        // Seeded once so the review check in reset always has values to compare.
        if (!PlayerPrefs.HasKey("Review"))
        {
            PlayerPrefs.SetString("Review", "NotDone");
        }

        if (!PlayerPrefs.HasKey("ReviewCount"))
        {
            PlayerPrefs.SetInt("ReviewCount", 0);
        }

        GameC = FindObjectOfType<GameController>();
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();

        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            LevelRewardCash.text = PlayerPrefs.GetInt("CashReward").ToString();
            LevelRewardGold.text = PlayerPrefs.GetInt("GoldReward").ToString();
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();



            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Completed  " + PlayerPrefs.GetString("GPSeries")
                    + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Completed"));

            // XP and score are credited here, before the bar animation, which only updates the
            // display.
            GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
            GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
            isBoost = true;
            // The animation stops at the reward, while the bar itself is measured against
            // GameC.nextTargetXp.
            targetXp = PlayerPrefs.GetInt("XpReward");
            XPNeededTxt.text = PlayerPrefs.GetInt("XpReward").ToString() + "/" + GameC.nextTargetXp.ToString();
            CollectButtton.SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();

            CollectButtton.SetActive(true);

            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Over  " + PlayerPrefs.GetString("GPSeries")
                    + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Failed"));
        }

        // Counts every results screen, win or lose.
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount") + 1);


       



    }

    private void Update()
    {
        if (isBoost)
        {
            timer += Time.deltaTime;

            // One XP point every half second. Example: a reward of 20 with nextTargetXp 50 takes
            // 20 steps, 10 s, and ends with the bar at 0.4.
            if (timer >= 0.5f)
            {
                timer = 0f;
                xpBoost++;
                xpBar.fillAmount = (xpBoost * 1f) / GameC.nextTargetXp;
                XPReward.text = "LvL " + GameC.currentLvl;
                XPNeededTxt.text = xpBoost.ToString() + "/" + GameC.nextTargetXp.ToString();

                if (xpBoost >= GameC.nextTargetXp)
                {
                    xpBar.fillAmount = 1f;

                    isBoost = false;
                    // The animation stops here even when the reward is larger, so Collect shows now.
                    CollectButtton.SetActive(true);
                    LvLParticles.Play(true);
                    XPReward.text = "LvL " + GameC.currentLvl;
                }
                else
                {
                    LvLParticles.Stop(true);
                }
                // Caps at the reward; this check and the level check can each stop the animation,
                // whichever is reached first.
                if (xpBoost >= targetXp)
                {
                    xpBoost = targetXp;
                    isBoost = false;
                    CollectButtton.SetActive(true);
                }

            }

        }
    }

    public void collectReward()
    {
        // The level bonus is paid as cash together with the level cash; an unset key reads as 0.
        GameC.UpdateCash(PlayerPrefs.GetInt("CashReward") + PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward"));
        // isOver is static, so clearing it lets the timer run in the next level.
        GamePlayController.isOver = false;
        reset();

    }

    public void Continue()
    {
        AllAds.Instance.ShowInterstitialAd();
        GamePlayController.isOver = false;
        reset();
    }

    private void reset()
    {
        // Runs before the keys are deleted, while the level's values are still stored.
        updateAchAndTasks();
        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");

        // Prompts on the third results screen or later while the review is still "NotDone", then
        // restarts the count.
        if (PlayerPrefs.GetString("Review") == "NotDone" && PlayerPrefs.GetInt("ReviewCount") > 2)
        {
            GameObject popup = Instantiate(GameC.popup);
            popup.GetComponent<PopUp>().setPopUp("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
            popup.gameObject.transform.SetParent(GameC.gameObject.transform, false);
            PlayerPrefs.SetInt("ReviewCount", 0);
        }
         

        // The panel is removed after a 0.2 s delay.
        Destroy(gameObject, 0.2f);
    }
    private void updateAchAndTasks()
    {
        // BroadcastMessage calls UpdateRecords on GameController's object and all of its children.
        GameC.gameObject.BroadcastMessage("UpdateRecords");
    }
}
