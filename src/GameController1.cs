/*
 * A second version of the round controller that builds new trunk and bough objects from prefabs
 * instead of recycling them. It destroys the passed trunk and scores a point for each bough it
 * spawns. Any touch starts play, and game over saves the highscore. Its flags are its own statics,
 * apart from GameController's.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController1 : MonoBehaviour
{
	public static bool PAUSE = false;
    public static bool GAMEOVER;
    
	public static int DeathCounter;

	public Animator MenuAnims;
    public SpriteAnim MonkusAnim;

    public GameObject goMove;
    public GameObject PrefabTreeTrunk, PrefabBough;

    public Transform MoveObject;


    public GameObject nextTreeTrunk;
    public Transform nextAnkor;
    public GameObject LastTreeTrunk;
    public Transform lastAnkor;

    public GameObject goBough;
    public Transform nextBoughAnkorLeft, nextBoughAnkorRight;


	// Texte
	public Text txtPoints;
    public Text txtHighscore;
    public Text txtCurrentScore;
    public Text txtNewHS;

    public GameObject goGameOver, goStart;

    int Points;
    public Vector3 Speed;

    // Use this for initialization
    void Start()
    {
        goMove = GameObject.Find("goMove");


        txtPoints.text = "0";
        Points = 0;
        // Update waits for a touch while PAUSE is true.
        PAUSE = true;

		GoogleAds.Instance.showBVAdd (false);

    }

	float minYSpeed = -15.0f;

    // Update is called once per frame
    void Update ()
    {
        if (!PAUSE && !GAMEOVER)
        {
            // Speed Effekt und Set

			if (Speed.y <= minYSpeed) {
				Speed.y = minYSpeed;
			} else {
				// Speeds up by 0.3 per second, half the main controller's rate, down to the same
				// -15 cap.
				Speed.Set (0, Speed.y - 0.3f * Time.deltaTime, 0);
			}
            
        // Bewegung

            MoveObject.transform.Translate(Speed * Time.deltaTime);


            // Baumstamm Logik
            if (nextAnkor.position.y < 302)
            {
				// A fresh trunk goes onto the upper trunk's anchor and the lower trunk is
				// destroyed. The upper trunk then becomes the lower one, and the new one becomes
				// the upper one.
				Transform myNext = Instantiate (PrefabTreeTrunk).transform;
				myNext.position = new Vector3 (nextAnkor.transform.position.x, nextAnkor.transform.position.y, 0);
				LastTreeTrunk.transform.position = new Vector3 (nextAnkor.transform.position.x, nextAnkor.transform.position.y, 0);
				myNext.localScale.Set (1, 1, 1);

				Destroy (LastTreeTrunk);

				LastTreeTrunk = nextTreeTrunk;
				nextTreeTrunk = myNext.gameObject;

				// Both trunks are put under goMove, so the new one joins that hierarchy.
				LastTreeTrunk.transform.SetParent (goMove.transform);
				nextTreeTrunk.transform.SetParent (goMove.transform);

				// Both anchor references are read again from child 0 of the trunks, which have
				// just shifted.
				lastAnkor = LastTreeTrunk.transform.GetChild (0);
				nextAnkor = nextTreeTrunk.transform.GetChild (0);
            }
            
			// Logig Baumzweig

            if (nextBoughAnkorLeft.position.y < 299)
            {
				// A new bough spawns at y 299 once the current bough's left anchor falls below
				// 299. Its children 1 and 2 become the next anchors, and each spawn counts one
				// point.
				Transform myBoughT = Instantiate (PrefabBough).transform;

				int rand = Random.Range (0, 2);

				if (rand == 0) {
					myBoughT.Rotate (new Vector3 (0, 180, 0));
					myBoughT.position = new Vector3 (-347.38f, 299, 0);
				} else {
					myBoughT.rotation.Set (0, 0, 0, 0);
					myBoughT.position = new Vector3 (-346.61f, 299, 0);
				}

				goBough = myBoughT.gameObject;
				// Hangs on the top trunk, so that it is destroyed with that trunk once scrolled past.
				goBough.transform.SetParent (nextTreeTrunk.transform);

				nextBoughAnkorLeft = goBough.transform.GetChild (1);
				nextBoughAnkorRight = goBough.transform.GetChild (2);
                Points++;
                txtPoints.text = "" + Points;
            }
		}
		else
		{
			// Here any touch starts play; there is no screen-height limit and no settings flag.
			if (!GAMEOVER) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						PAUSE = false;
						MonkusAnim.Play (false);
                        goStart.SetActive(false);
						MenuAnims.SetBool ("Replay", false);
					}
				}
			}
		}
	}

    public void showGameOverScreen()
    {
		DeathCounter++;
		GoogleAds.Instance.showBVAdd (true);

		// The interstitial shows on every tenth death; the count starts again when it shows.
		if (DeathCounter == 10) {
			GoogleAds.Instance.showIntAdd ();
			DeathCounter = 0;
		}


		MonkusAnim.Stop ();
		MonkusAnim.SetGameOverSprite ();


		txtCurrentScore.text = "" + Points;
        // A missing Highscore key reads as 0, and a tie is not a new highscore.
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

		GAMEOVER = true;
        MenuAnims.SetBool("GameOver", true);
    }

    /// <summary>
    /// Resets to the paused start state; Points is not reset here.
    /// </summary>
    public void Replay()
    {
		GoogleAds.Instance.showBVAdd (false);
		GAMEOVER = false;
        PAUSE = true;
        goStart.SetActive(true);

		MenuAnims.SetBool("Replay", true);

        MenuAnims.SetBool("GameOver", false);
    }
}
