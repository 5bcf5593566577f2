/*
 * Fixed texts for result, start and timeout labels; Timer shows timeIsOut.
 */
using UnityEngine;

public static class Strings {
	public static string playerLose = "YOU LOSE";
	public static string playerWin = "YOU WIN";
	public static string go = "GO";
	public static string timeIsOut = "ENDED";
}
