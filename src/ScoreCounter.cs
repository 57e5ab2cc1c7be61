/*
 * Shows an integer counting up or down to a target over duration seconds. CountTo changes score
 * each frame, and OnGUI copies it into the text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour 
{
	public	Text	txtScore;
	public	int		score = 0;

	public float duration = 0.5f;

	private void OnGUI()
	{
		txtScore.text = "" + score;
	}
	public void GUIButtonCountTo(int target)
	{
		// Stopping by name first means a new call restarts from the current score, so two runs
		// never fight over it.
		StopCoroutine("CountTo");
		StartCoroutine("CountTo", target);
	}

	IEnumerator CountTo(int target)
	{
		int start = score;
		float timer = 0;
		while (timer < duration)
		{
			float progress = timer / duration;
			score = (int)Mathf.Lerp (start, target, progress);
			yield return null;
			timer += Time.deltaTime; 
		}
		score = target;
	}
}
