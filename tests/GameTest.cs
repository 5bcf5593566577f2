using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scenes with the example's scene code, drives them with the host's typed
/// commands, and leaves the engine stand-in clean for the next.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Engine.Reset();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		// A script's exception is logged by the engine, never thrown.
		Assert.DoesNotContain("Error:", Log);
	}

	protected string Log { get { return output.ToString(); } }

	// Loads the scene directly (no ad services) and lets it start.
	protected static void Boot(string scene) { Host.Boot(scene); Engine.Frame(); }

	// Starts at the bootstrap scene, as the game does, and waits for the menu.
	protected static void BootToMenu() { Host.Boot(); Run("wait 8"); Assert.Equal("menu", Application.loadedLevelName); }

	protected static void Run(params string[] lines) { foreach (string line in lines) Host.Run(line); }

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static bool Shown(string name) { return Find(name) != null; }
	protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	protected static Vector3 Pos(string name) { return Find(name).transform.position; }

	protected static void StoreMoney(int money)
	{
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money.ToString()));
	}

	// In the race scene: the road icon, the brief, then the 4 s countdown.
	protected static void StartRace(int track)
	{
		Run("enter Icon" + track + " Car0", "click MAIN StartRace", "wait 4.1", "enter Start" + track + " Car0");
	}
}
