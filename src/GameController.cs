/*
 * Runs the endless climbing round: while play is live it speeds up the downward scroll, moves the
 * world, leapfrogs two trunk pieces and recycles six boughs upward, scoring one point as each
 * bough drops past a threshold. A touch in the lower 80% of the screen starts play from the paused
 * state, and showGameOverScreen ends it. At game over it stores highscore and bananas in
 * PlayerPrefs and, when signed in, reports leaderboard and achievement progress. The static flags
 * PAUSE, CONFIG and GAMEOVER are read by the monkey script, and Item and LevelReloader use SPRITE,
 * ENVIRONMENT and Points. Replay and ShowShop only reset flags and menu animator bools.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// True before the first touch and while in the shop; Update moves the world only when this and
	/// GAMEOVER are both false.
	/// </summary>
	public static bool PAUSE;
	/// <summary>
	/// Set by Pause while the settings panel is open; it blocks the start touch.
	/// </summary>
	public static bool CONFIG;
	public static bool GAMEOVER;

	/// <summary>
	/// Static, so the count keeps going across scene reloads until it reaches five.
	/// </summary>
	public static int DeathCounter;

    /// <summary>
    /// Static so that LevelReloader can read the last round's score.
    /// </summary>
    public static int Points;
    
	public Animator MenuAnims;
	public SpriteAnim MonkusAnim;

	public GameObject goMove;
	public GameObject PrefabTreeTrunk, PrefabBough;

	public Transform MoveObject;


	/// <summary>
	/// The two trunk pieces swap roles: next is the upper one and Last is the lower one that gets
	/// moved on top.
	/// </summary>
	public GameObject nextTreeTrunk;
	public Transform nextAnkor;
	public GameObject LastTreeTrunk;
	public Transform lastAnkor;
	private GameObject tempTreeTrunk;

	/// <summary>
	/// Six boughs used as a ring; actBoughNr wraps from 5 back to 0.
	/// </summary>
	public Transform [] goBough;
	public Transform nextBoughAnkorLeft, nextBoughAnkorRight;


	// Texte
	public Text txtPoints;
    public Text txtHighscore;
    public Text txtCurrentScore;
    public Text txtBananasGameOver, txtNewBananasGameOver;
    public Text txtNewHS;

    public GameObject goGameOver, goStart;

    // Geschwindigkeit
    public Vector3 Speed;

	/// <summary>
	/// Spawn points for recycled boughs; only x and z stay fixed, and y is rewritten on every
	/// recycle.
	/// </summary>
	Vector3 leftSpawnBough;
	Vector3 rightSpawnBough;

	/// <summary>
	/// A 180° turn about Y mirrors a bough for the left side, and rotAmount0 is the unturned pose.
	/// </summary>
	Quaternion rotAmount;
	Quaternion rotAmount0;


	/// <summary>
	/// tempBough is the lowest bough being watched for scoring, and lastTempBough is the highest
	/// one.
	/// </summary>
	Transform tempBough;
	Transform lastTempBough;
	int actBoughNr;

	public SpriteRenderer spriteRen;
	public Sprite [] backgrounds;

	public SoundManager SM;

	/// <summary>
	/// Makes the current bough score once only; it is reset when that bough is recycled.
	/// </summary>
	bool gotPoint;

	public Button btnSound;
	public Sprite [] SoundSprites;

	public SpriteRenderer [] Ground;
	public SpriteRenderer [] Background;
	public SpriteRenderer Ubergang;
	public SpriteRenderer [] Boughs;
	public SpriteRenderer [] Trunks;

    /// <summary>
    /// These starting values are replaced in Start by the stored choices, which default to 0.
    /// </summary>
    public static int SPRITE = 1, ENVIRONMENT = 2;

	// Use this for initialization
	void Start()
	{
		goMove = GameObject.Find ("goMove");


        SM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        txtPoints.text = "0";
        Points = 0;
		PAUSE = true;



		// On the first call this creates and loads the banner hidden, so it can be shown quickly
		// at game over.
		GoogleAds.Instance.showBVAdd (false);


        SPRITE = PlayerPrefs.GetInt("Sprite", 0);
        ENVIRONMENT = PlayerPrefs.GetInt("Environment", 0);
        
		Shop.COINS = PlayerPrefs.GetInt ("Bananas", 0);
        
		sldDarkness.value = PlayerPrefs.GetFloat ("Darkness", 0.0f);

        UpdateMonkey();

		leftSpawnBough = new Vector3 (-349.32f, 299, 0);
		rightSpawnBough = new Vector3 (-344.66f, 299, 0);
		rotAmount.eulerAngles = new Vector3 (0, 180, 0);
		rotAmount0.eulerAngles = new Vector3 (0, 0, 0);

		actBoughNr = 0;
		// Needs goBough[0] placed lowest and goBough[5] highest, because each recycle puts the
		// lowest bough 3.06 above the highest.
		tempBough = goBough [0];
		lastTempBough = goBough [5];
		UpdateEnvironment ();


		if (SoundManager.SoundOn) {
			btnSound.image.sprite = SoundSprites [0];
		} else {
			btnSound.image.sprite = SoundSprites [1];
		}

		// Play Games is set up only if no user is signed in yet.
		if (!Social.localUser.authenticated) {
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();
			PlayGamesPlatform.InitializeInstance (config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate ();
		}

    }

    public void UpdateMonkey() {
		// Resource names are built from SPRITE, e.g. SPRITE 2 loads "Sprites/MonkeyClimb_2_1" and
		// "_2_2".
		MonkusAnim.gameOverSprite = Resources.Load ("Sprites/MonkeyXBig_" + SPRITE, typeof(Sprite)) as Sprite;
		MonkusAnim.frames [0] = Resources.Load ("Sprites/MonkeyClimb_" + SPRITE + "_1", typeof(Sprite)) as Sprite;
		MonkusAnim.frames [1] = Resources.Load ("Sprites/MonkeyClimb_" + SPRITE + "_2", typeof(Sprite)) as Sprite;
		MonkusAnim.SetStartSprite ();
	}

	public void showLeaderboard(){
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_LEADERBOARD_ID");
				}
			});
		}else{
			PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_LEADERBOARD_ID");
		}
		
	}

	public void showAchievement(){
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					Social.ShowAchievementsUI ();
				}
			});
		}else{
			Social.ShowAchievementsUI ();
		}
	}

	public void postToLeaderboard(int value){
		Social.ReportScore (value, "YOUR_LEADERBOARD_ID", (bool success) => {
			
		});
	}

	public void UpdateEnvironment(){
		// Fixed at three slots: Ground entries may be empty because they are null-checked, but
		// Background needs three assigned entries.
		for (int i = 0; i < 3; i++) {
			if (Ground [i]) {
				Ground [i].sprite = Resources.Load ("Sprites/GroundBig" + ENVIRONMENT, typeof(Sprite)) as Sprite;
			}
			Background [i].sprite = Resources.Load ("Sprites/Background" + ENVIRONMENT, typeof(Sprite)) as Sprite;
		}

		if (Ubergang) {
			Ubergang.sprite = Resources.Load ("Sprites/Uebergang" + ENVIRONMENT, typeof(Sprite)) as Sprite;
		}
		for (int i = 0; i < Boughs.Length; i++) {
			Boughs [i].sprite = Resources.Load ("Sprites/treeBig" + ENVIRONMENT, typeof(Sprite)) as Sprite;
		}
		for (int i = 0; i < Trunks.Length; i++) {
			Trunks [i].sprite = Resources.Load ("Sprites/treetrunkBig" + ENVIRONMENT, typeof(Sprite)) as Sprite;
		}

	}

	/// <summary>
	/// Cap on downward scroll speed in units per second.
	/// </summary>
	float minYSpeed = -15.0f;
	// Update is called once per frame
	void Update ()
	{
		if (!PAUSE && !GAMEOVER) {
			

			// Speed Effekt und Set

			if (Speed.y <= minYSpeed) {
				// Otherwise Y speed drops by 0.6 per second, e.g. from -3 it takes (15 - 3) / 0.6
				// = 20 s to reach the cap.
				Speed.y = minYSpeed;
			} else {
				Speed.Set (0, Speed.y - 0.6f * Time.deltaTime, 0);
			}

			// Bewegung

			MoveObject.transform.Translate (Speed * Time.deltaTime);

			// Baumstamm Logik
			if (nextAnkor.position.y < 302) {
				// When the upper trunk's anchor (child 0) falls below 302, the lower trunk jumps
				// onto it and the roles swap, so two pieces make an endless trunk.
				LastTreeTrunk.transform.position = nextAnkor.transform.position;
				tempTreeTrunk = LastTreeTrunk;
				LastTreeTrunk = nextTreeTrunk;
				nextTreeTrunk = tempTreeTrunk;
				nextAnkor = nextTreeTrunk.transform.GetChild (0);
			}

			// Logig Baumzweig

			if (!gotPoint) {
				// The point check comes before the recycle check, so a bough that passes both 290
				// and 284.3 in one frame still scores. Multiplier uses integer division: 99 points
				// gives 1, 100 gives 2, 250 gives 3.
				if (tempBough.position.y < 290) {
					Points++;
					txtPoints.text = "" + Points;
					multiplikator = 1 + Points / 100;
					txtMultiplikator.text = "x" + multiplikator;
					gotPoint = true;
				}
			}
			// The bough goes 3.06 above the highest one, on a random side. The index then moves to
			// the next lowest, and gotPoint is reset so that bough can score.
			if (tempBough.position.y < 284.3) {
				int rand = Random.Range (0, 2);

				leftSpawnBough.y = lastTempBough.position.y + 3.06f;
				rightSpawnBough.y = lastTempBough.position.y + 3.06f;

				if (rand == 0) {
					tempBough.rotation = rotAmount;
					tempBough.position = leftSpawnBough;
				} else {
					tempBough.rotation = rotAmount0;
					tempBough.position = rightSpawnBough;
				}

				// tempBough always equals goBough[actBoughNr] here, so the bough just moved
				// becomes the new highest.
				lastTempBough = goBough [actBoughNr];

				actBoughNr++;
				if (actBoughNr == 6) {
					actBoughNr = 0;
				}
				tempBough = goBough [actBoughNr];
				gotPoint = false;
			}


		} 
		else 
		{
            if(!GAMEOVER && !CONFIG)
            {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						// The top 20% of the screen is left for buttons, so touches there don't
						// start play.
						if (Input.GetTouch (0).position.y < Screen.height * 0.8f) {
                            PAUSE = false;
							MonkusAnim.Play (false);
							goStart.SetActive (false);

							MenuAnims.SetBool ("Playing", true);
							MenuAnims.SetBool ("Replay", false);
						}
					}
				}
            }
		}

	}

    // GameOver Methode
    public void showGameOverScreen()
    {
		// Called from the monkey's trigger; it hides the settings panel and plays sound 0.
		goEinstellungen.SetActive (false);
		SM.PlaySound (0);
		DeathCounter++;
		GoogleAds.Instance.showBVAdd (true);

		// An interstitial is requested on every fifth death, and then the count starts again.
		if (DeathCounter >= 5) {
			GoogleAds.Instance.showIntAdd ();
			DeathCounter = 0;		
		}

		// Monkus stoppt Sprung
		MonkusAnim.Stop ();
		// Monkus bekommt seine Game-Over-Animation
		MonkusAnim.SetGameOverSprite ();


		// PlayerPrefs gives 0 for a missing key, so any positive first score is a new highscore; a
		// tie is not.
		txtCurrentScore.text = "" + Points;
        // Highscore setzen
        if (Points > PlayerPrefs.GetInt("Highscore"))
        {
            PlayerPrefs.SetInt("Highscore", Points);
            txtHighscore.text = "" + Points;
            txtNewHS.gameObject.SetActive(true);
        }
        else
        {
            txtHighscore.text = "" + PlayerPrefs.GetInt("Highscore");
            txtNewHS.gameObject.SetActive(false);
        }

		// Uses the multiplier from the last point scored, e.g. 150 points at x2 earns 300 bananas.
		int newBananas = Points * multiplikator;

		txtNewBananasGameOver.text = ""+newBananas;
		Shop.COINS += newBananas;
        txtBananasGameOver.text = "" + Shop.COINS;

        // Saved under the same key that Start reads into Shop.COINS.
        PlayerPrefs.SetInt("Bananas", Shop.COINS);

		// Game Over setzen
		GAMEOVER = true;
		MenuAnims.SetBool ("GameOver", true);
		MenuAnims.SetBool("ShowShop", false);
		MenuAnims.SetBool("Playing", false);

		txtPoints.gameObject.SetActive (false);
		btnSound.gameObject.SetActive (false);

		// Each else-if ladder reports only the highest tier reached, e.g. 400 points reports only
		// the 300 tier.
		if (Social.localUser.authenticated) {
			postToLeaderboard (Points);
			if (Shop.COINS > 50000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_COINS_50000", 100, (bool success) => {
				});
			} else if (Shop.COINS > 10000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_COINS_10000", 100, (bool success) => {
				});
			}
			if (Points > 900) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_POINTS_900", 100, (bool success) => {
				});
			} else if (Points > 300) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_POINTS_300", 100, (bool success) => {
				});
			} else if (Points > 100) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_POINTS_100", 100, (bool success) => {
				});
			}
		}
	}
      

	/// <summary>
	/// Goes back to the game-over panel from the shop without counting the round again.
	/// </summary>
	public void showGameOverScreenFromShop ()
    {
        txtBananasGameOver.text = "" + Shop.COINS;

        MenuAnims.SetBool("GameOver", true);
        MenuAnims.SetBool("ShowShop", false);
		txtPoints.gameObject.SetActive (false);
		btnSound.gameObject.SetActive (false);
    }

    // Replay
    public void Replay()
    {
		// Clears GAMEOVER and returns to the paused start state; the next start touch in Update
		// resumes play.
		GoogleAds.Instance.showBVAdd (false);
		GAMEOVER = false;
        PAUSE = true;
		goStart.SetActive (true);

		MenuAnims.SetBool ("Replay", true);
		MenuAnims.SetBool ("Playing", false);

        MenuAnims.SetBool("GameOver", false);
        MenuAnims.SetBool("ShowShop", false);
	}

    public void ShowShop()
    {
        // Pauses and shows the start overlay behind the shop, so Pause will not clear PAUSE later.
        PAUSE = true;
        goStart.SetActive(true);


        MenuAnims.SetBool("Replay", false);
        MenuAnims.SetBool("GameOver", false);
        MenuAnims.SetBool("ShowShop", true);
    }

	public void ToggleSound(){
		// Sprite 0 means sound on and 1 means off, the same as in Start.
		SoundManager.SoundOn = !SoundManager.SoundOn;
		if (SoundManager.SoundOn) {
			btnSound.image.sprite = SoundSprites [0];
		} else {
			btnSound.image.sprite = SoundSprites [1];
		}
	}

	public Slider sldDarkness;

	public Text txtMultiplikator;
	public int multiplikator;

	public GameObject goEinstellungen;
	/// <summary>
	/// A timeScale of 0 makes deltaTime zero, which freezes all movement. PAUSE follows val only
	/// after the start overlay is hidden, so closing settings before the first touch keeps the
	/// round waiting.
	/// </summary>
	public void Pause(bool val){
		if (val) {
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1.0f;
		}
		CONFIG = val;
		if (!goStart.activeSelf) {
			PAUSE = val;
		}
	}
}
