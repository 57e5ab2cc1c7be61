/*
 * A shop entry. activate writes its id into GameController's static SPRITE or ENVIRONMENT
 * according to Type, saves it under the keys Start reads, and reloads the monkey or scene sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
	public enum ItemType{ 
		Monkey,
		Environment
	};

	public ItemType Type;
	public int id;
	public int cost;

	public bool owns;
	public bool activ;
	public Text txtCosts;

	public void activate(){
		// Needs an object named "GameController" in the scene that carries that component.
		GameController myGC = GameObject.Find ("GameController").GetComponent<GameController> ();
		switch (Type) {
		case ItemType.Monkey:
			activ = true; 
			GameController.SPRITE = id;
			PlayerPrefs.SetInt ("Sprite", GameController.SPRITE);
			myGC.UpdateMonkey ();
			break;
		case ItemType.Environment:
			activ = true;
			GameController.ENVIRONMENT = id;
			PlayerPrefs.SetInt ("Environment", GameController.ENVIRONMENT);
			myGC.UpdateEnvironment ();
			break;
		}
	}
   
}
