/*
 * Checks that the Landing scene starts for a new player with only the username panel open and no
 * errors, and that the Multiplayer scene loads with its MultiGameManager and without Scenarios.
 * RegisterTests covers name registration: a fresh name, a taken one, one with an ampersand and a
 * retry after failure.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LandingStartsForANewPlayerWithTheUsernamePanel()
	{
		Game.Start(Game.NewPrefs());
		Game.Wait(1);
		// Host.errors collects errors raised while the scene runs; none are allowed on a first
		// start.
		Assert.Empty(Host.errors);
		Assert.Contains("Open panels: Username Panel", Game.Do("look"));
	}

	[Fact]
	public void LoadLevelBuildsTheMultiplayerScene()
	{
		Game.Start(Game.NewPrefs());
		Application.LoadLevel("Multiplayer");
		Game.Wait(0.1f);
		Assert.Equal("Multiplayer", Host.scene);
		Assert.NotNull(GameObject.Find("GameManager").GetComponent<MultiGameManager>());
		// Scenarios exists only in the Landing scene, so its absence shows the old scene was
		// dropped.
		Assert.Null(GameObject.Find("Scenarios"));
	}
}

public class RegisterTests
{
	[Fact]
	public void ANewPlayerRegisters()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs, false);
		Game.Wait(4);
		Assert.Equal("1", Game.Ask("checkUser.php?Name=" + name));
		// A new account begins with 250000 money on the server.
		Assert.Equal("250000", Game.Value(name, "Money"));
		string screen = Game.Do("look");
		Assert.Contains("PlayerName: " + name, screen);
		Assert.Contains("MoneyText: 250,000", screen);
		Assert.DoesNotContain("Username Panel", screen);
	}

	[Fact]
	public void ATakenNameIsRefused()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs);
		Game.Start(Game.NewPrefs());
		string screen = Game.Do("type \"Name Field\" " + name, "call GameManager AssignTentativeName", "wait 0.5", "look");
		Assert.Contains("Username Panel Text: Username taken, choose another...", screen);
		Assert.Contains("Open panels: Username Panel", screen);
		// A refused name leaves pName empty so the panel stays open for another try.
		Assert.Equal("", PlayerPrefs.GetString("pName"));
	}

	[Fact]
	public void ANameWithAnAmpersandIsKeptWhole()
	{
		string prefs = Game.NewPrefs();
		string name = Path.GetFileNameWithoutExtension(prefs) + "&co";
		Game.Start(prefs);
		Game.Do("type \"Name Field\" " + name, "call GameManager AssignTentativeName", "wait 0.5");
		// Uri.EscapeDataString turns & into %26, so the query string keeps the whole name instead
		// of splitting at it.
		string escaped = Uri.EscapeDataString(name);
		Assert.Equal("1", Game.Ask("checkUser.php?Name=" + escaped));
		Game.Ask("addMoney.php?Name=" + escaped + "&Value=777000");
		// Resume reads the new money from the server under the full name.
		Assert.Equal(777000, Game.Resume(prefs).money);
	}

	[Fact]
	public void ARegistrationThatFailsCanBeTriedAgain()
	{
		string prefs = Game.NewPrefs();
		string name = Path.GetFileNameWithoutExtension(prefs);
		Game.Start(prefs);
		Game.Do("type \"Name Field\" " + name, "call GameManager AssignTentativeName");
		// The name is added on the server before the wait, so the pending registration of it
		// fails.
		Game.Ask("addUser.php?Name=" + name);
		Game.Do("wait 0.5");
		Assert.Equal("", PlayerPrefs.GetString("pName"));
		Game.Do("type \"Name Field\" " + name + "b", "call GameManager AssignTentativeName", "wait 0.5");
		Assert.Equal(name + "b", PlayerPrefs.GetString("pName"));
	}
}
