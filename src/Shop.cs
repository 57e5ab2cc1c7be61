using UnityEngine;

/// <summary>
/// The shop panel. COINS is the banana count, which GameController loads from and saves to
/// "Bananas".
/// </summary>
public class Shop : MonoBehaviour
{
	public static int COINS;
}
