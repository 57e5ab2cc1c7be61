using UnityEngine;
using UnityEngine.UI;

public class MonkeyController : MonoBehaviour
{
    public bool left;

    GameController gc;
    
    float x;
	Vector3 rot;

	float XRight = -345.45f;
	float XLeft = -348.53f;
	float speed = 15;

    // Use this for initialization
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
		rot = new Vector3 (0, 180, 0);


    }

    // Update is called once per frame
    void Update()
    {
        // Same 80% screen limit as in GameController, so UI taps do not flip the monkey.
        if (!GameController.PAUSE && !GameController.GAMEOVER && !GameController.CONFIG)
        {
			if (Input.touchCount > 0) {
					if (Input.GetTouch (0).position.y < Screen.height * 0.8f) {
						// With two fingers down, a new touch from either of them flips the side.
						if (Input.touchCount == 1) {
							if (Input.GetTouch (0).phase == TouchPhase.Began) {
								left = !left;
								transform.Rotate (rot);
								gc.SM.PlaySound (1);
							}
						} else if (Input.touchCount == 2) {
							if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began) {
								left = !left;
								transform.Rotate (rot);
								gc.SM.PlaySound (1);
							}
						}
					}
			}
			// Slides 15 units per second toward the side column and stops exactly on it.
			if (left) {
				x = IncrementTowards (transform.position.x, XLeft, speed);
			} else {
				x = IncrementTowards (transform.position.x, XRight, speed);
			}

			transform.position = new Vector3 (x, transform.position.y, 0);
        }
    }

    /// <summary>
    /// Any trigger contact ends the run; the colliders are assumed to belong only to boughs.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        gc.showGameOverScreen();
    }

    // User for Left and Right Slide
    float IncrementTowards(float n, float target, float speed)
    {
        if (n == target)
        {
            return n;
        }
        else
        {
            float dir = Mathf.Sign(target - n); // must n be increased or decreased to get closer to target
            n += speed * Time.deltaTime * dir;
            return (dir == Mathf.Sign(target - n)) ? n : target; // if n has now passed target then return target, otherwise return n
        }
    }
}
