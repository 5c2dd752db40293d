/*
 * Checks the Landing game's upkeep: periodic, focus-loss and quit saves, the online flag, sound
 * toggling, the rating prompt, push registration, scenery tiles, cars and music. Each test starts
 * a fresh player and reads server values with Game.Value.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpkeepTests
{
	[Fact]
	public void TheGameIsSavedEvery150SecondsOnFocusLossAndOnQuit()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs);
		Game.Do("open \"Buildings Panel\"", "call \"Buy Gas Station\" setBuilding", "click Ground5", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "wait 0.5");
		GameManager gm = Game.Get<GameManager>("GameManager");
		Assert.Equal("250000", Game.Value(name, "Money"));
		Game.Wait(150, 1);
		// The saved money trails the live value by one rate step of 2.5.
		Assert.Equal(gm.money - 2.5, double.Parse(Game.Value(name, "Money")), 10.0);
		Assert.Equal("2.5", Game.Value(name, "Rate"));
		Assert.Equal("50000", Game.Value(name, "NetWorth"));
		// The 150-second save leaves NumberofItems at 0, while the focus-loss save writes it.
		Assert.Equal("0", Game.Value(name, "NumberofItems"));

		Host.Focus(false);
		Game.Wait(0.1f);
		Assert.Equal("0", Game.Value(name, "Online"));
		Assert.NotEqual("0", Game.Value(name, "NumberofItems"));
		// A message sent while the game is unfocused is shown in MultiPanel when focus returns.
		Game.Ask("addMessage.php?Name=" + name + "&message=Sabotage_rival_GasStation_Ground5");
		Host.Focus(true);
		Game.Wait(0.1f);
		Assert.Equal("1", Game.Value(name, "Online"));
		Assert.True(GameObject.Find("MultiPanel"));

		gm.money = 123456;
		// Quitting saves the money set directly on the manager.
		Host.Quit();
		Game.Wait(0.1f);
		Assert.Equal("123456", Game.Value(name, "Money"));
	}

	[Fact]
	public void SoundRatingPromptsAndPushRegistration()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs);
		Game.Do("call GameManager Volume");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound off", Game.Get<Image>("Sound").sprite.name);
		Game.Do("call GameManager Volume");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("sound on", Game.Get<Image>("Sound").sprite.name);

		// With rate raised to 60 the rating prompt appears on resume; after closing it, it returns
		// only when the rate is raised again.
		Game.Save(name, "addRate", 60);
		Game.Resume(prefs);
		Assert.Equal("If you like the game, a 5 star rating would be greatly appreciated", Game.Get<Text>("Adhoc Panel Text").text);
		Game.Do("close \"Adhoc Panel\"");
		Assert.False(GameObject.Find("Adhoc Panel"));
		Game.Save(name, "addRate", 120);
		Game.Resume(prefs);
		Assert.True(GameObject.Find("Adhoc Panel"));
		Game.Do("close \"Adhoc Panel\"");
		Game.Resume(prefs);
		Assert.False(GameObject.Find("Adhoc Panel"));

		// Push registration stores a 32-character id with provider "local".
		Assert.Equal(32, Game.Value(name, "RegId").Length);
		Assert.Equal("local", Game.Value(name, "Provider"));
	}

	[Fact]
	public void SceneryTilesGreensCarsAndMusic()
	{
		string prefs;
		Game.NewPlayer(out prefs);
		Game.Do("call ActionLogo ToggleAction", "click Airport");
		Assert.Equal("You do not own the Airport yet.", Game.Get<Text>("Messages Text").text);
		Assert.NotEqual(Color.white, Game.Get<SpriteRenderer>("Factory").color);
		PlayerPrefs.SetString("Factory", "Factory");
		Game.Resume(prefs);
		// A scenery building owned through its PlayerPrefs key is drawn white instead of tinted.
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Factory").color);
		Game.Do("call ActionLogo ToggleAction", "click Factory");
		Assert.Equal("No action available for the Factory.", Game.Get<Text>("Messages Text").text);

		Assert.True(GameObject.Find("Greens 3"));
		Game.Do("call ActionLogo ToggleAction", "open \"Buildings Panel\"", "call \"Buy Farm\" setBuilding", "click Ground3", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel");
		// Building a farm on Ground3 removes Greens 3, while Greens 9 stays.
		Assert.False(GameObject.Find("Greens 3"));
		Assert.True(GameObject.Find("Greens 9"));

		Game.Do("call Cars ChangeSprite");
		foreach (SpriteRenderer part in Game.Get<Cars>("Cars").GetComponentsInChildren<SpriteRenderer>()) {
			Assert.Contains(part.sprite, Game.Get<Cars>("Cars").carSprites);
		}

		Game.Do("call GameManager LoadMulti", "wait 0.2");
		Assert.True(GameObject.Find("Music"));
		Application.LoadLevel("Landing");
		Game.Wait(0.2f);
		// Music survives the change of scene and exactly one copy is left after returning to
		// Landing.
		Assert.Single(Host.Objects().FindAll(o => o.name == "Music"));
	}
}
