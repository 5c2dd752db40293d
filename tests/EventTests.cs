/*
 * Drives the game with the Game helper's commands and checks its events: business scenarios that
 * are accepted or declined, none shown below 50,000, the blinking free-cash panel and the ad
 * reward, referrals and gifts between two players, and rivals' messages that take over, sabotage
 * or boost a building. Game.Resume(prefs) is called between steps to start again as the player
 * with that prefs file. Game.Ask sets values on the server and Game.Value reads them back. Panels
 * are polled by name with GameObject.Find, which sees active objects only.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventTests
{
	static string Text(string name)
	{
		return Game.Get<Text>(name).text;
	}

	// A player with a rate, nothing open: events may roll.
	static GameManager Earning(double money, out string name, out string prefs)
	{
		GameManager gm = Game.Returning(money, 20, out name, out prefs);
		Game.Do("close Messages");
		return gm;
	}

	static void UntilOpen(string panel)
	{
		// Waits up to 3000 frames of 1/30 second, 100 seconds of game time, for the panel to
		// become active, and fails if it still is not.
		for (int i = 0; i < 3000 && !GameObject.Find(panel); i++) {
			Game.Wait(1 / 30f);
		}
		Assert.True(GameObject.Find(panel));
	}

	[Fact]
	public void ABusinessEventShowsAndIsAcceptedOrDeclined()
	{
		string name, prefs;
		GameManager gm = Earning(1000000, out name, out prefs);
		UntilOpen("Scenario Panel");
		// An open panel means Scenarios has picked an event, so its index is no longer -1 and the
		// panel shows its text and sprite.
		Assert.NotEqual(-1, Scenarios.currentScenarioIndex);
		Assert.Equal(Scenarios.currentScenarioText, Text("Scenario Panel Text"));
		Assert.Equal(Scenarios.currentScenarioSprite, Game.Get<Image>("ScenarioImage").sprite);
		// Money and rate are read before accepting: money should fall by money * moneyEffect and
		// rate rise by rate * rateEffect. For example, 1,000,000 with a money effect of 0.1 should
		// give 900,000, within 100.
		double money = gm.money;
		float rate = gm.rate;
		float moneyEffect = Scenarios.currentMoneyEffect, rateEffect = Scenarios.currentRateEffect;
		string followUp = Scenarios.currentFollowUp, scenario = Scenarios.currentScenario;
		Game.Do("call Scenarios ImplementScenario", "close \"Scenario Panel\"");
		Assert.Equal(money - money * moneyEffect, gm.money, 100.0);
		Assert.Equal(rate + rate * rateEffect, gm.rate, 0.01);
		// The "n2" format gives thousands separators and two decimals, so a change of -100000
		// reads -100,000.00 in the current culture.
		Assert.Equal("Your money changed by : " + (-(money * moneyEffect)).ToString("n2") + " and your rate changed by :" + (rate * rateEffect).ToString("n2"),
			Text("Messages Text"));
		Assert.Equal(scenario, PlayerPrefs.GetString(scenario));
		// The GameObject converts to bool, so this checks that the follow-up panel is open exactly
		// when the scenario has follow-up text.
		Assert.Equal(followUp != "", GameObject.Find("FollowUp Panel"));
		Assert.Equal(-1, Scenarios.currentScenarioIndex);

		Game.Do("close \"FollowUp Panel\"", "close Messages");
		// A second event is awaited so that the decline path can be checked as well.
		UntilOpen("Scenario Panel");
		money = gm.money;
		Game.Do("call Scenarios ResetScenario", "close \"Scenario Panel\"");
		Assert.Equal(-1, Scenarios.currentScenarioIndex);
		Assert.Equal(money + 20 * 2, gm.money, 100.0);
	}

	[Fact]
	public void NoBadEventShowsBelow50000()
	{
		string name, prefs;
		GameManager gm = Earning(1000, out name, out prefs);
		// Play goes on from 1,000 until money reaches 50,000. Any event that opens first must show
		// Scenarios' current text, and it is declined so that earning can continue.
		while (gm.money < 50000) {
			Game.Wait(1 / 30f);
			if (GameObject.Find("Scenario Panel")) {
				Assert.Equal(Scenarios.currentScenarioText, Text("Scenario Panel Text"));
				Game.Do("call Scenarios ResetScenario", "close \"Scenario Panel\"");
			}
		}
	}

	[Fact]
	public void FreeCashBlinksThenAnAdPaysAndLaterNoticesShow()
	{
		string name, prefs;
		GameManager gm = Earning(1000, out name, out prefs);
		Game.Wait(20, 1);
		Assert.True(GameObject.Find("Free Panel"));
		// The stub Animator keeps each trigger's value, so the FreeBlink set on the free-cash text
		// can be read here.
		Assert.True(Game.Get<Animator>("Free Text").values["FreeBlink"]);
		Game.Wait(10.5f, 0.5f);
		Assert.False(GameObject.Find("Free Panel"));

		Game.Do("call GameManager ActivateAdPanel 1");
		Assert.Equal("Watch an Ad to get $200,000.00", Text("Ad Panel Text"));
		double money = gm.money;
		// In the stubs, Advertisement.Show takes focus, reports the ad as finished at once and
		// gives focus back, so the reward arrives within these commands.
		Game.Do("call GameManager ShowAd", "close \"Ad Panel\"", "wait 0.3");
		Assert.Equal(money + 200000, gm.money, 500.0);
		Assert.Equal("Good Job! you earned: $200,000.00", Text("Adhoc Panel Text"));
		Assert.Equal(2, gm.adClicks);
		Assert.Equal("1", Game.Value(name, "Adclicks"));
		Assert.Matches(@"^Welcome Back!, you've earned \$[0-9.,]+ while you were away$", Text("Messages Text"));

		Game.Do("close \"Adhoc Panel\"", "call GameManager ActivateAdPanel 1", "call GameManager ShowAd", "close \"Ad Panel\"", "wait 0.3");
		Assert.True(GameObject.Find("adhoc - YES"));
		Assert.Equal("Good Job! you earned: $200,000.00", Text("Adhoc Panel Text"));
		// Host.errors gathers every exception a callback threw, so an empty list means none was
		// thrown during the run.
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ReferAFriendAndSendAGift()
	{
		string friendPrefs, prefs;
		string friend = Game.NewPlayer(out friendPrefs);
		string name = Game.NewPlayer(out prefs);
		Game.Do("open \"Gift Panel\"");
		Assert.Equal("Enter friend's email here", Game.Get<InputField>("Email Field").text);
		Assert.Equal("Enter friend's name here", Game.Get<InputField>("Friend Field").text);
		// With the placeholder email still in the field, Refer answers with the invalid-email
		// message.
		Game.Do("call GameManager Refer");
		Assert.Equal("Please enter a valid email.", Text("Response Text"));

		Game.Resume(prefs);
		Game.Do("open \"Gift Panel\"", "type \"Email Field\" friend@example.org", "call GameManager Refer");
		Assert.StartsWith("Thanks, we've sent the invite to your friend.", Text("Response Text"));

		Game.Resume(prefs);
		Game.Do("open \"Gift Panel\"", "type \"Friend Field\" " + name, "call GameManager AddRef");
		Assert.Equal("Can't refer yourself buddy!", Text("Response Text"));

		Game.Resume(prefs);
		Game.Do("open \"Gift Panel\"", "type \"Friend Field\" " + friend, "call GameManager AddRef", "wait 0.3");
		Assert.Equal("Thanks, we've sent the gift to your friend. They will be well pleased!", Text("Response Text"));
		// The server's setReferrer writes this player's name into the friend's Referred column
		// when both rows exist.
		Assert.Equal(name, Game.Value(friend, "Referred"));

		GameManager gm = Game.Resume(friendPrefs);
		// Every new row starts with 250,000 on the server, so the gift of 250,000 brings the
		// friend to 500,000. Referred is then cleared, and the next start shows no gift panel.
		Assert.Equal(500000, gm.money, 100.0);
		Assert.Equal("Congratulations! Your friend " + name + " has sent you $250,000", Text("Adhoc Panel Text"));
		Assert.Equal("", Game.Value(friend, "Referred"));
		Game.Resume(friendPrefs);
		Assert.False(GameObject.Find("Adhoc Panel"));
	}

	[Fact]
	public void ARivalsTakeOverRemovesTheBuildingAndRevengeVisits()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs);
		Game.Do("open \"Buildings Panel\"", "call \"Buy Gas Station\" setBuilding", "click Ground5", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "open \"Buildings Panel\"", "call \"Buy Farm\" setBuilding", "click Ground6",
			"call GameManager Confirm", "call GameManager InactivateConfirmPanel");
		// The message names the event, the rival, the building and its ground, separated by
		// underscores. The server's addMessage stores it in the player's Message column.
		Game.Ask("addMessage.php?Name=" + name + "&message=TakeOver_rival_Farm_Ground6");
		// FarmInsurance is set to 1 so the takeover can be seen clearing it to 0.
		PlayerPrefs.SetInt("FarmInsurance", 1);
		Game.Resume(prefs);
		Assert.Equal("Farm was taken over by rival! While you made some money from the sale your earning rate decreased.  Take Revenge?",
			Text("MultiPanel Text"));
		// The short wait lets the end-of-frame Destroy remove the Farm object.
		Game.Wait(0.1f);
		Assert.Null(GameObject.Find("Farm"));
		Assert.Equal("", PlayerPrefs.GetString("Ground6"));
		Assert.True(Game.Get<LoadSector>("Ground6").isEmpty);
		Assert.Equal(0, PlayerPrefs.GetInt("FarmInsurance"));
		Game.Do("call GameManager SetRevenge", "wait 0.3");
		Assert.Equal("Multiplayer", Host.scene);
		Assert.Equal("rival", PlayerPrefs.GetString("target"));
		Assert.Equal("", Game.Value(name, "Message"));

		Game.Ask("addMessage.php?Name=" + name + "&message=Sabotage_rival_GasStation_Ground5");
		Game.Resume(prefs);
		Assert.Equal("Gas Station was sabotaged by rival! This decreased your earnings rate. Take Revenge?", Text("MultiPanel Text"));
		Game.Ask("addMessage.php?Name=" + name + "&message=JointVenture_rival_GasStation_Ground5");
		Game.Resume(prefs);
		Assert.Equal("rival gave you an investment boost for Gas Station! This increased your earnings rate. Would you like to visit rival?",
			Text("MultiPanel Text"));
		// NullifyMessage should clear the stored message on the server as well, which the next
		// line reads back.
		Game.Do("call GameManager NullifyMessage", "close MultiPanel", "wait 0.3");
		Assert.Equal("", Game.Value(name, "Message"));
	}
}
