using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LandingStartsForANewPlayerWithTheUsernamePanel()
	{
		Game.Start(Game.NewPrefs());
		Game.Wait(1);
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
		Assert.Equal("", PlayerPrefs.GetString("pName"));
	}
}
