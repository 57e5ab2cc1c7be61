using UnityEngine;

/// <summary>
/// Shows the monkey's frames on the SpriteRenderer of its object, cycling them while it plays, and
/// the game-over sprite when the run ends.
/// </summary>
public class SpriteAnim : MonoBehaviour
{
	public Sprite gameOverSprite;
	public Sprite [] frames;
	public float framesPerSecond = 10;

	bool playing;
	bool once;
	int frame;
	float timer;

	public void SetStartSprite(){
		frame = 0;
		Show (frames [0]);
	}

	public void SetGameOverSprite(){
		Show (gameOverSprite);
	}

	/// <summary>
	/// With once the frames run through one time; otherwise they loop until Stop.
	/// </summary>
	public void Play(bool once){
		this.once = once;
		playing = true;
	}

	public void Stop(){
		playing = false;
	}

	void Update(){
		if (!playing) {
			return;
		}
		timer += Time.deltaTime;
		if (timer >= 1 / framesPerSecond) {
			timer = 0;
			frame = (frame + 1) % frames.Length;
			Show (frames [frame]);
			if (once && frame == frames.Length - 1) {
				Stop ();
			}
		}
	}

	void Show(Sprite sprite){
		GetComponent<SpriteRenderer> ().sprite = sprite;
	}
}
