/*
 * Runs visits from one player's city to another's in the Multiplayer scene and checks the
 * take-over, sabotage, joint-venture, ad, upgrade and insurance results on both sides. Visit
 * builds each case: a fresh owner buys a Gas Station on Ground5 and quits, the server's GasStation
 * item is set, and a fresh visitor gets money and rate 10 and loads the owner as "target". Each
 * test then reads MultiGameManager fields, UI texts and server values for both names. The visitor
 * is always charged a 3% visitation fee on the spend.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests
{
	/// <summary>
	/// Names and prefs of the two players from the latest Visit, used in later server and resume
	/// checks.
	/// </summary>
	string owner, ownerPrefs, visitor, visitorPrefs;

	static string Text(string name)
	{
		return Game.Get<Text>(name).text;
	}

	// The owner has a Gas Station on Ground5; the visitor, with this money and rate 10, visits.
	MultiGameManager Visit(double money, int gasStationItem = 100)
	{
		owner = Game.NewPlayer(out ownerPrefs);
		Game.Do("open \"Buildings Panel\"", "call \"Buy Gas Station\" setBuilding", "click Ground5", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "wait 0.5");
		// The owner's game is quit before the visitor starts, so the bought building is in the
		// owner's saved data.
		Host.Quit();
		// With the default 100 the business is uninsured; passing 200 makes gm.isInsured true.
		Game.Ask("addItem.php?Name=" + owner + "&Column=GasStation&Value=" + gasStationItem);
		visitor = Game.NewPlayer(out visitorPrefs);
		Game.Save(visitor, "addMoney", money);
		Game.Save(visitor, "addRate", 10);
		Game.Resume(visitorPrefs);
		// The target key picks whose city LoadMulti opens.
		PlayerPrefs.SetString("target", owner);
		Game.Do("call GameManager LoadMulti", "wait 1");
		return Game.Get<MultiGameManager>("GameManager");
	}

	[Fact]
	public void AVisitLoadsBothPlayersAndTheTargetsBuildings()
	{
		MultiGameManager gm = Visit(1000000);
		Assert.Equal("Multiplayer", Host.scene);
		Assert.Equal(10, gm.rate);
		// The owner's figures: net worth 50000 and rate 2.5 come from the one Gas Station.
		Assert.Equal(200000, gm.targetMoney, 100.0);
		Assert.Equal(2.5, gm.targetRate);
		Assert.Equal(50000, gm.targetNetWorth);
		Assert.Equal("Targetplayer: " + owner, Text("PlayerName"));
		Assert.Equal("Ground5", GameObject.Find("GasStation").GetComponent<MultiBuilding>().square.name);
		double before = gm.money;
		int frame = Host.frameCount;
		Game.Wait(4);
		// Money grows by the rate of 10 once per frame, so the gain is the frame count times 10.
		Assert.Equal(before + (Host.frameCount - frame) * 10, gm.money, 1.0);
		Assert.Equal("1.00Mill", Text("MoneyText"));
		Assert.Equal("10.00", Text("RateText"));

		Game.Do("click GasStation");
		Assert.Equal("Click the Action icon above to do an action", Text("Messages Text"));
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3");
		// Prices scale with the 50000 net worth: take-over 40,000 is 0.8 of it, sabotage 17,500 is
		// 0.35 and joint venture 12,500 is 0.25.
		Assert.Equal("Take over this business for: 40,000", Text("TakeOverText"));
		Assert.Equal("Sabotage this business for: 17,500", Text("SabotageText"));
		Assert.Equal("Do a joint venture for: 12,500", Text("JointVentureText"));
		// Black means the visitor can afford the take-over; the 15000 purse gives red.
		Assert.Equal(Color.black, Game.Get<Text>("TakeOverText").color);
		Assert.False(gm.isInsured);
	}

	[Fact]
	public void ATakeOverMovesTheBusinessAndTellsTheOwner()
	{
		MultiGameManager gm = Visit(250000);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3", "call GameManager TakeOver");
		Assert.Equal("You took over a business! Well done!", Text("Messages Text"));
		Assert.Null(GameObject.Find("GasStation"));
		// The visitor's rate goes from 10 to 12, a gain of 2, which is 0.8 of the 2.5 the building
		// earned.
		Assert.Equal(12, gm.rate, 0.01);
		Assert.Equal("0", Game.Ask("getItem.php?name=" + owner + "&column=GasStation"));
		Assert.Equal("", Game.Value(owner, "Ground5"));
		Assert.Equal("TakeOver_" + visitor + "_GasStation_Ground5", Game.Value(owner, "Message"));
		Assert.StartsWith("Going back in a few seconds...Your account has been deducted a 3% visitation fee.", Text("GoBack Panel Text"));
		Game.Wait(0.2f);
		// Within 0.2 seconds the visitor's money has been saved to the server.
		Assert.Equal(gm.money, double.Parse(Game.Value(visitor, "Money")), 200.0);
		// 250000 minus 40000 is 210000; after the 3% fee about 203700 remains.
		Assert.Equal((250000 - 40000) * 0.97, gm.money, 500.0);

		// After the "going back" delay the scene returns to Landing with the owner's rate lowered
		// to 0.5 and a visit recorded.
		Game.Wait(5);
		Assert.Equal("Landing", Host.scene);
		Assert.Equal("0.5", Game.Value(owner, "Rate"));
		Assert.NotEqual("0", Game.Value(owner, "Visited"));
		Assert.Equal("12", Game.Value(visitor, "Rate"));

		// On the owner's next start the take-over message is shown and the building is gone.
		Game.Resume(ownerPrefs);
		Assert.Equal("Gas Station was taken over by " + visitor + "! While you made some money from the sale your earning rate decreased.  Take Revenge?",
			Text("MultiPanel Text"));
		Game.Wait(0.1f);
		Assert.Null(GameObject.Find("GasStation"));
	}

	[Fact]
	public void AnInsuredBusinessOrAShortPurseFoilsTheBid()
	{
		MultiGameManager gm = Visit(15000);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3");
		Assert.Equal(Color.red, Game.Get<Text>("TakeOverText").color);
		// Both bids fail on money alone, and no GoBack panel means the visit goes on.
		Game.Do("call GameManager TakeOver");
		Assert.Equal("Sorry you don't have enough money for this", Text("Messages Text"));
		Game.Do("call GameManager Sabotage");
		Assert.Equal("Sorry you don't have enough money for this", Text("Messages Text"));
		Assert.True(GameObject.Find("GasStation"));
		Assert.False(GameObject.Find("GoBack Panel"));

		gm = Visit(250000, 200);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3");
		Assert.True(gm.isInsured);
		double money = gm.money;
		Game.Do("call GameManager TakeOver");
		Assert.Equal("You spent a lot of money (40,000.00) but management of the business succeeded in fighting off your take over bid.",
			Text("Messages Text"));
		// An insured business still costs the full 40,000 plus the fee, yet stays with the owner
		// and no message is left.
		Assert.Equal((money - 40000) * 0.97, gm.money, 100.0);
		Assert.True(GameObject.Find("GasStation"));
		Assert.Equal("", Game.Value(owner, "Message"));

		gm = Visit(250000, 200);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3", "call GameManager Sabotage");
		Assert.Equal("You spent a lot of money (17,500.00) but failed because the business was insured", Text("Messages Text"));
	}

	[Fact]
	public void SabotageAndJointVentureChangeBothRates()
	{
		MultiGameManager gm = Visit(250000);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3", "call GameManager Sabotage");
		Assert.Equal("You sabotaged a business! How could you?!", Text("Messages Text"));
		// Sabotage moves 0.875 (0.35 of 2.5) from the owner's rate to the visitor's: 10 + 0.875 =
		// 10.875.
		Assert.Equal(10.875, gm.rate, 0.01);
		Assert.Equal(2.5 - 0.875, gm.targetRate, 0.01);
		Assert.Equal("Sabotage_" + visitor + "_GasStation_Ground5", Game.Value(owner, "Message"));
		Assert.True(GameObject.Find("GasStation"));

		gm = Visit(250000);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "wait 0.3", "call GameManager JointVenture");
		Assert.Equal("You entered a Joint Venture increasing your earnings rate by: 0.625", Text("Messages Text"));
		// A joint venture adds 0.625 (0.25 of 2.5) to the owner's rate, and 3.125 is saved after
		// the visit ends.
		Assert.Equal(2.5 + 0.625, gm.targetRate, 0.01);
		Assert.Equal("JointVenture_" + visitor + "_GasStation_Ground5", Game.Value(owner, "Message"));
		Game.Wait(5.2f);
		Assert.Equal("3.125", Game.Value(owner, "Rate"));
		Assert.Equal("Landing", Host.scene);
	}

	[Fact]
	public void AdsUpgradeAndInsureOnAVisit()
	{
		MultiGameManager gm = Visit(250000);
		Game.Do("call GameManager ActivateAdPanel");
		Assert.Equal("Watch an Ad to get $20,000", Text("Ad Panel Text"));
		double money = gm.money;
		Game.Do("call GameManager ShowAd", "close \"Ad Panel\"");
		Assert.Equal("Good Job! you earned: $20,000", Text("Adhoc Panel Text"));
		Assert.Equal(money + 20000, gm.money, 100.0);
		// After one ad adClicks is 2, and the next ad shows $40,000, twice the first.
		Assert.Equal(2, gm.adClicks);
		Game.Do("close \"Adhoc Panel\"", "call GameManager ShowAd");
		Assert.Equal("Good Job! you earned: $40,000", Text("Adhoc Panel Text"));

		Game.Do("close \"Adhoc Panel\"", "call ActionLogo ToggleAction", "click GasStation", "wait 0.3", "call GameManager UpgradeBuilding");
		// The upgrade costs the sabotage price and adds rate 0.875, shown rounded to +0.88.
		Assert.Equal("You have upgraded the building. Money: -17,500.00 Rate: +0.88", Text("Messages Text"));
		Game.Do("call GameManager InsureBuilding");
		Assert.Equal("You have purchased insurance. Money: -12,500.00", Text("Messages Text"));
		// A second insurance on the same building is refused.
		Game.Do("call GameManager InsureBuilding");
		Assert.Equal("You have already insured this building.", Text("Messages Text"));
	}
}
