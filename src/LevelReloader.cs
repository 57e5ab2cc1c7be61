/*
 * Reloads the "Level" scene, and starts a count-up display of the static score left from the last
 * round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReloader : MonoBehaviour
{
	public ScoreCounter scoreCounter;

    public void LevelReload()
    {
        SceneManager.LoadScene("Level");
    }

    public void startHSCounter()
    {
        scoreCounter.GUIButtonCountTo(GameController.Points);
    }
}
