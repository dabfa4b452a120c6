/*
 * Runs one hunting level. It reads the level setup from PlayerPrefs, spawns the animals one at a
 * time at random navmesh points, counts the timer down, and shows hit, score and target text.
 * Leaving the level goes through showLoadingBar, which places a loading prefab on the canvas. This
 * happens from the pause menu, after the continue countdown, on game over or on completion. The
 * static isOver flag and the "GameStatus", "LevelBonus" and "PlayerGameScore" keys written here
 * are read by the results screen, which clears them again. Pausing is kept in isPause and
 * Time.timeScale together, and Update does nothing while isPause is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GamePlayController : MonoBehaviour
{
    public int size;

    public AudioClip click;
    NavMeshPath path;

    public GameObject pauseMenu;
    public GameObject BearObj;
    public GameObject DeerObj;
    public GameObject RabitObj;
    public GameObject BoarObj;
    public NavMeshAgent agent;
    /// <summary>
    /// Starts as the sum of the four stored counts and is recomputed after each spawn, so it
    /// reaches zero once every animal has been placed.
    /// </summary>
    public int total_Animal = 0;
    /// <summary>
    /// Per-species counts still to spawn, which spawningIt decrements; stag is not read from
    /// PlayerPrefs here, so it keeps whatever value the Inspector gives it.
    /// </summary>
    public int deer;
    public int bear;  
    public int stag;
    public int boar;
    public int rabit;
    /// <summary>
    /// Seconds left, loaded from "GPTime" and counted down in Update.
    /// </summary>
    public float time;
	public GoogleAnalyticsV4 googleAnalytics;
	public AudioSource Musics;
    /// <summary>
    /// Static, so it outlives this scene; the results screen sets it back to false, and while it is
    /// true the timer in Update stops.
    /// </summary>
    public static bool isOver = false;

    public GameObject PopObj;
    public GameObject ContinueObj;
    public Image ContinueBar;
    /// <summary>
    /// Ticks of the continue countdown in WaitCall, set back to 0 when the countdown runs out.
    /// </summary>
    float ContinueCounter = 0;

     bool isGameStarted = false;
    public Text GameTimerTxt;

    /// <summary>
    /// Kills the level asks for: in the Rifle series every animal except rabbits, in the Sniper
    /// series only deer.
    /// </summary>
    public int total_target = 0;
    bool isLoading = false;

    public GameObject LoadingObj;
    public GameObject ControllerObj;

    public Text hitText;
    public Text targetText;
    public Text scoreTxt;

    public Image blacky;
    /// <summary>
    /// The pause-menu choice ("replay" or "main") that showLoadingBar reads in its "paused" branch;
    /// game over and completion overwrite it with their own status.
    /// </summary>
    string action;
	public Text attackTXT;


    int targetKilled;
    bool isTimeUp;

    public Text progressTxt;

    int targetKilledShotgun;

    int myScore =0;

    public GameObject CanvasObj;

    public bool isPause =  false;
    public float walkRadius = 25f;
    // Use this for initialization
    void Awake()
    {
        // Music plays only when the "Musics" preference is exactly "True"; any other value, an
        // unset key included, stops it.
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            Musics.Play();
        }
        else
        {
            Musics.Stop();
        }

        // Makes the black overlay transparent almost at once; OnGameOver and OnGameUp fade it back
        // to opaque.
        blacky.CrossFadeAlpha(0.00f, 0.01f, true);
        // The hint appears only on the first run because the key is written before it is shown;
        // isPause then keeps Update from counting down until isPause is cleared.
        if (!PlayerPrefs.HasKey("Hint"))
        {
            PlayerPrefs.SetString("Hint", "NotDone");
            GameObject hint = Instantiate(PopObj);
            hint.name = "Hint";
            hint.GetComponent<PopUp>().setPopUp("Sensitivity Option", "*You can change the Aiming Sensitivity in Pause Menu", "OK", "sens");
            hint.gameObject.transform.SetParent(CanvasObj.gameObject.transform, false);
            isPause = true;
        }
        else
        {
            isPause = false;
        }
        // With updateRotation off the agent can compute paths but does not turn this object.
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
      }

    public void Start()
    {

        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
        // Analytics is optional: with no GoogleAnalyticsV4 in the scene the logging is skipped.
        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Game Play Screen");
            // The level number is stored under season + series + "_Level"; for season "S1" and
            // series "Rifle" the key is "S1Rifle_Level".
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Play  " + PlayerPrefs.GetString("GPSeries")
                + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")  + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Playing"));


        }
        print("==========================================");
        print("Season " +  PlayerPrefs.GetString("GPSeason"));
        print("Series " +  PlayerPrefs.GetString("GPSeries"));
        print("Level " +  PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") +  PlayerPrefs.GetString("GPSeries") + "_Level").ToString());
        print("Level Completed " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") +"_LevelComp").ToString());
        print("Deer " + PlayerPrefs.GetInt("GPDeers"));
        print("Bear "+ PlayerPrefs.GetInt("GPBears"));
        print("Rhino "+ PlayerPrefs.GetInt("GPRhinos"));
        print("Rabits "+ PlayerPrefs.GetInt("GPRabits"));
        print("==========================================");
        // Each level starts its bonus at 0; addBonus adds to it and the results screen pays it out
        // with the cash reward.
        PlayerPrefs.SetInt("LevelBonus", 0);

        // Undoes a timeScale of 0 that the pause menu may have left when the level is replayed.
        Time.timeScale = 1;

        if (AllAds.Instance != null)
        {
            AllAds.Instance.hideBanner();
        }

        getCountForAnimal();
    }

    // Update is called once per frame
    void Update()
    {
        if (isPause)
        {
            return;
        }

        if (isGameStarted && !isOver)
        {
            time -= Time.deltaTime;

            // Example: time 125.4 gives minutes 2 and seconds 5, shown as "2:05".
            int minutes = Mathf.FloorToInt(time / 60F);
            int seconds = Mathf.FloorToInt(time - minutes * 60);
            GameTimerTxt.text = string.Format("{0:0}:{1:00}", minutes, seconds);

            // Below one second the timer is clamped so the display ends at 0:00 instead of going
            // negative; this only stops the countdown and does not end the game.
            if (time < 1.0)
            {
                time = 0;
                isGameStarted = false;
            }
        }

    }

    /// <summary>
    /// Entry point for other scripts; the work runs in OnGameOver because it waits between steps.
    /// </summary>
    public void GameOver()
    {
        Debug.Log("Game Over Doneeeeeeeeeeeeee");
        StartCoroutine(OnGameOver());

    }

    public void getCountForAnimal()
    {
        time = PlayerPrefs.GetFloat("GPTime");
        isGameStarted = true;
        // Rabbits count toward the spawn total even in series where they are not a target.
        total_Animal = PlayerPrefs.GetInt("GPDeers") + PlayerPrefs.GetInt("GPBears") + PlayerPrefs.GetInt("GPRabits") + PlayerPrefs.GetInt("GPRhinos");
        deer = PlayerPrefs.GetInt("GPDeers");
        bear = PlayerPrefs.GetInt("GPBears");
        boar = PlayerPrefs.GetInt("GPRhinos");
        rabit = PlayerPrefs.GetInt("GPRabits");

        // Example for Rifle: 3 deer, 1 bear, 2 rabbits and 0 rhinos give total_Animal 6 and a
        // target of 4.
        if (PlayerPrefs.GetString("GPSeries").Equals("Rifle"))
        {
            targetText.text = (total_Animal - PlayerPrefs.GetInt("GPRabits")).ToString();
            progressTxt.text = "Animal(s) Remaining";
            total_target = (total_Animal - PlayerPrefs.GetInt("GPRabits"));



        }else if (PlayerPrefs.GetString("GPSeries").Equals("Sniper"))
        {
            
                // targetKilled is 0 when this runs at level start, so the full deer count is
                // shown.
                targetText.text = (PlayerPrefs.GetInt("GPDeers") - targetKilled).ToString();
            
            progressTxt.text = "Deer(s) Remaining";
            total_target = PlayerPrefs.GetInt("GPDeers");
        }

        // Points the agent at its own position before spawning starts.
        agent.SetDestination(gameObject.transform.position);

        // One spawn chain starts here; each successful placement starts the next attempt.
        StartCoroutine(spawn());
    }

   
    /// <summary>
    /// Samples a random navmesh point within walkRadius and hands it to spawningIt. If sampling
    /// fails, a new coroutine retries, and the zero wait defers each retry to a later frame.
    /// </summary>
    IEnumerator spawn()
    {
        yield return new WaitForSeconds(0.0f);
        // A point up to walkRadius from this object in any direction, up and down included;
        // SamplePosition then snaps it onto the navmesh within the same radius.
        Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * walkRadius;
        randomDirection += transform.position;

      
        path = new NavMeshPath();
        NavMeshHit hit;
        if (NavMesh.SamplePosition(randomDirection, out hit, walkRadius, NavMesh.AllAreas))
        {
            NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, path);
            if (path != null)
                spawningIt(hit.position);
        }
        else
        {
            StartCoroutine(spawn());
        }

    }

  
    /// <summary>
    /// Places one animal per call, taking species in a fixed order: rabbits, deer, bears, stags
    /// (with the deer prefab), then boars. Example: rabit 1 and deer 2 give a rabbit, a deer and a
    /// deer, after which total_Animal is 0 and the chain ends.
    /// </summary>
    void spawningIt(Vector3 point)
    {

        if (rabit > 0)
        {
            rabit--;

            // Random.Range with int arguments returns -360 to 359, giving a random facing.
            Instantiate(RabitObj, point,
                                  Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (deer > 0)
        {
            deer--;

            Instantiate(DeerObj, point,
                                 Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (bear > 0)
        {
            bear--;
            Instantiate(BearObj, point,
                                      Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (stag > 0)
        {
            stag--;

            Instantiate(DeerObj, point,
                                       Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if(boar > 0)
        {
           
            boar--;
            Instantiate(BoarObj, point,
                                 Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        // Includes stag, which the starting sum from PlayerPrefs leaves out.
        total_Animal = rabit + bear + deer + boar + stag;


        if (total_Animal <= 0)
        {
            return;
        }

        StartCoroutine(spawn());


    }

    /// <summary>
    /// Shows the continue panel after one second. A second later it hides the enemies and the
    /// player, disables the controls and starts the countdown in WaitCall.
    /// </summary>
    public IEnumerator OnContinue()
    {
        yield return new WaitForSeconds(1);
        ContinueObj.SetActive(true);

        yield return new WaitForSeconds(1);
        Debug.Log("on continue");
        StopEnemies();
        ControllerObj.SetActive(false);
        // Started by name, so StopCoroutine("WaitCall") can end the countdown.
        StartCoroutine("WaitCall");

    }

    /// <summary>
    /// Filled by StopEnemies so ActivateEnemies can reach objects that are inactive.
    /// </summary>
    GameObject[] hiddenEnemies = new GameObject[0];
    GameObject hiddenPlayer;

    public void StopEnemies()
    {
        // FindGameObjectsWithTag returns only active objects, which is why the result is stored.
        var allObjects = GameObject.FindGameObjectsWithTag("EnemyBody");
        hiddenEnemies = allObjects;

        foreach(GameObject go in allObjects)
        {
            Debug.Log("Name =" + go.transform.name);
            if (go != null)
            {
                go.SetActive(false);
                // The player is hidden inside the loop, so it stays visible when no enemy was
                // found.
                if (GameObject.FindWithTag("Player") != null)
                {
                    hiddenPlayer = GameObject.FindWithTag("Player");
                    GameObject.FindWithTag("Player").SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Brings back what StopEnemies hid: inactive objects cannot be found by tag again.
    /// </summary>
    public void ActivateEnemies()
    {
        if (hiddenPlayer != null)
        {
            hiddenPlayer.SetActive(true);
        }

        foreach (GameObject go in hiddenEnemies)
        {
            Debug.Log("Name =" + go.transform.name);
            if (go != null)
            {
                go.SetActive(true);
                // Every restored enemy must carry an Enemy_Controller, since TimetoAlert is called
                // on each one.
                go.GetComponent<Enemy_Controller>().TimetoAlert();

            }
        }
    }
    /// <summary>
    /// One tick every 0.1 s: the counter climbs from 0 to 101 while the bar loses 0.01 per tick.
    /// The 102nd call, about 10.2 s in, starts OnGameOver and resets the counter.
    /// </summary>
    public IEnumerator  WaitCall()
    {
        yield return new WaitForSeconds(0.1f);
        if (ContinueCounter <= 100)
        {
            ContinueCounter += 1;
            ContinueBar.fillAmount -= 0.01f;
            Debug.Log("Seconds" + ContinueCounter);
            StartCoroutine("WaitCall");
        }
        else
        {
            StartCoroutine(OnGameOver());
            ContinueCounter = 0;
        }
    }

    public IEnumerator OnGameOver()
    {
        // The results screen reads this value to choose its game-over layout.
        PlayerPrefs.SetString("GameStatus", "GameOver");
        isOver = true;
        Debug.Log("OnGame Over");
        ControllerObj.SetActive(false);

        yield return new WaitForSeconds(1f);
        // Fades to black over two seconds; the next one-second wait hides the continue panel
        // midway through the fade.
        blacky.CrossFadeAlpha(1f, 2f, true);
        yield return new WaitForSeconds(1f);
        ContinueObj.SetActive(false);

        // Starts the move to "Main" and then requests an ad if the ad manager exists.
        showLoadingBar("gameover");
        if (AllAds.Instance != null)
            AllAds.Instance.ShowUnityAds();

    }

	public void addBonus(int value){
		// Accumulates for the whole level, starting from the 0 written in Start.
		PlayerPrefs.SetInt("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
	}

    public void getHitPoint(string name)
    {
        hitText.text = name + " Shot";
        hitText.CrossFadeAlpha(1, 0.2f, true);
        // Each hit starts its own fade-out, so an earlier hit's timer can fade a newer message
        // before its two seconds are up.
        StartCoroutine(delayed());

    }

    IEnumerator delayed()
    {
        yield return new WaitForSeconds(2f);
        hitText.CrossFadeAlpha(0, 0.2f, true);
    }

    public void getScore(int score)
    {
        myScore += score;
        scoreTxt.text = myScore.ToString();
        // Stored on every change so the results screen can show and credit the total.
        PlayerPrefs.SetInt("PlayerGameScore", myScore);
    }

    public void OnGameComplete()
    {
        StartCoroutine(OnGameUp());
    }

    IEnumerator OnGameUp()
    {
        isOver = true;
        ControllerObj.SetActive(false);
        PlayerPrefs.SetString("GameStatus", "GameUp");
        isGameStarted = false;

        // The completion count grows only when LevelComp is exactly one above Level. Example:
        // Level 3 and LevelComp 4 give LevelComp 5, while Level 2 and LevelComp 4 leave it
        // unchanged.
        if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")) == 1)
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp",
       PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
        }

        yield return new WaitForSeconds(1f);
        blacky.CrossFadeAlpha(1f, 2f, true);
        yield return new WaitForSeconds(2f);
        if (AllAds.Instance != null)
            AllAds.Instance.ShowUnityAds();
        showLoadingBar("gameup");


    }

    /// <summary>
    /// Instantiates the loading prefab and parents it to the canvas. "paused" picks the scene from
    /// action, while "gameover" and "gameup" always load "Main". Time.timeSinceLevelLoad is added
    /// to "Timer" whenever a scene is chosen, and any other status does nothing.
    /// </summary>
    public void showLoadingBar(string gameStatus)
    {
        if (gameStatus.Equals("paused"))
        {

            GameObject loading = Instantiate(LoadingObj);
            loading.name = "Loading...";
            if (action.Equals("replay"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                // Reloads the current scene for a replay.
                loading.GetComponent<Loading>().levelName(Application.loadedLevelName);
            }
            else if (action.Equals("main"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                loading.GetComponent<Loading>().levelName("Main");
                PlayerPrefs.SetString("GameStatus", "NONE");
                // The pause set timeScale to 0, and nothing in "Main" restores it.
                Time.timeScale = 1;
            }


            loading.gameObject.transform.SetParent(CanvasObj.transform, false);


        }else if (gameStatus.Equals("gameover") || gameStatus.Equals("gameup"))
        {
            action = gameStatus;

            GameObject loading = Instantiate(LoadingObj);
            loading.name = "Loading...";

            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
            loading.GetComponent<Loading>().levelName("Main");
            loading.gameObject.transform.SetParent(CanvasObj.transform, false);

        }
       
    }

    public void pauseButtonsAction(string type)
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(click);
        }

        // Only "replay" and "main" lead anywhere; other types just play the click.
        if (type.Equals("replay"))
        {
            action = type;

            showLoadingBar("paused");
        }
        else if (type.Equals("main"))
        {
            action = type;

            showLoadingBar("paused");
        }
    }

    public void setPauseStatus(bool status)
    {
        isPause = status;
    }

    public bool getPauseStatus()
    {
        return isPause;
    }

	public void Hud(string name){
		if (name.Equals ("pause")) {
            if (PlayerPrefs.GetString("Sounds").Equals("True"))
            {
                GetComponent<AudioSource>().PlayOneShot(click);
            }
            // Freezes time-based motion; Start and the "main" branch of showLoadingBar set it back
            // to 1.
            Time.timeScale = 0;



                isPause = true;
			// A fresh pause menu instance is created on each pause.
			GameObject pause = Instantiate (pauseMenu);
            pause.transform.SetParent(CanvasObj.transform, false);
            pause.name = "PauseMenu";
        }
	}
}
