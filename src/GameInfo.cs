using UnityEngine;

/// <summary>
/// Contains information such as version number.
/// </summary>
public class GameInfo{
	//Current version of the game
	public const string GAME_VERSION = "1.8";
}
