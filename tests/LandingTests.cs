using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LandingTests
{
	/// <summary>
	/// Looks up the named object through Host.FindAny and returns its Text. An object without a
	/// Text component gives a null reference rather than an empty string.
	/// </summary>
	static string Text(string name)
	{
		return Game.Get<Text>(name).text;
	}

	/// <summary>
	/// Returns the text of the Messages panel, where most test outcomes are reported.
	/// </summary>
	static string Message()
	{
		return Text("Messages Text");
	}

	// A registered player with a Gas Station on Ground5, the tutorial skipped.
	static GameManager WithGasStation(out string name, out string prefs)
	{
		// NewPlayer skips the tutorial, so this sequence does not have to follow its arrows.
		// Confirm and InactivateConfirmPanel are sent in that order, and the half-second wait lets
		// the purchase requests reach the server before Messages is closed.
		name = Game.NewPlayer(out prefs);
		Game.Do("open \"Buildings Panel\"", "call GameManager SetArrowUp", "call \"Buy Gas Station\" setBuilding", "click Ground5",
			"call GameManager Confirm", "call GameManager InactivateConfirmPanel", "wait 0.5", "close Messages");
		return Game.Get<GameManager>("GameManager");
	}

	[Fact]
	public void ResumeLoadsTheSavedGameAndRebuildsTheBuildings()
	{
		string name, prefs;
		// Starts a returning player with 3,000,000 and no rate. The skyscraper bought next
		// accounts for the 1,000,000 net worth checked after the resume.
		GameManager gm = Game.Returning(3000000, 0, out name, out prefs);
		Game.Do("open \"Buildings Panel\"", "call \"Buy Skyscraper 1\" setBuilding", "click Ground16", "call GameManager Confirm", "wait 0.5");
		// Quits and then answers the pending requests before writing the columns directly, so
		// these direct saves are the last values the server holds when the game resumes.
		Host.Quit();
		Host.WaitForRequests(10000);
		Game.Save(name, "addBailouts", 2);
		Game.Save(name, "addLevel", 3);
		Game.Save(name, "addAdClicks", 4);
		Game.Save(name, "addLast", "");
		gm = Game.Resume(prefs);
		// 3,000,000 minus the skyscraper's 1,000,000 gives 2,000,000. The 5000 tolerance absorbs
		// what is earned between saving and the one-second resume.
		Assert.Equal(2000000, gm.money, 5000.0);
		Assert.Equal(50, gm.rate);
		Assert.Equal(1000000, gm.netWorth);
		Assert.Equal(new[] { 2, 3, 4 }, new[] { gm.bailouts, gm.level, gm.adClicks });
		Assert.Matches(@"^Welcome Back!, you've earned \$[0-9.,]+ while you were away$", Message());
		Assert.NotEqual("", PlayerPrefs.GetString("target"));
		// Single() fails if the rebuild placed no building on Ground16 or placed more than one.
		Assert.Equal("Skyscraper1", GameObject.Find("Ground16").GetComponentsInChildren<Building>().Single().name);
		// Ground6 is not empty after the resume even though nothing was bought there in this test.
		Assert.False(Game.Get<LoadSector>("Ground6").isEmpty);
	}

	[Fact]
	public void MoneyGrowsByTheRateWithMilestonesAndBailouts()
	{
		string name, prefs;
		GameManager gm = Game.Returning(4999000, 20, out name, out prefs);
		double before = gm.money;
		// The expected growth uses the frame count instead of the wait length, so it holds however
		// many frames the loop steps through Wait(3.2f).
		int frame = Host.frameCount;
		Game.Wait(3.2f);
		// The money grows by the rate once per frame. For example, 96 frames at rate 20 add 1,920,
		// which moves 4,999,000 past 5,000,000 and triggers the first bailout milestone.
		Assert.Equal(before + (Host.frameCount - frame) * 20, gm.money, 1.0);
		Assert.Equal("5.00Mill", Text("MoneyText"));
		Assert.Equal(1, gm.bailouts);
		Assert.Equal("You've reached $5 Million and you've earned 1 Bailout", Text("Adhoc Panel Text"));

		Game.Save(name, "addMoney", 1234000000);
		Game.Resume(prefs);
		Game.Wait(4);
		Assert.Equal("1.23Bill", Text("MoneyText"));

		// A negative balance, saved with one bailout, makes the resumed game spend that bailout
		// and lift the money back above 999,000.
		Game.Save(name, "addMoney", -10);
		Game.Save(name, "addBailouts", 1);
		gm = Game.Resume(prefs);
		Assert.Equal(0, gm.bailouts);
		Assert.True(gm.money > 999000);
		Assert.Equal("You've run out of money and the goverment has stepped in to bail you out!", Text("Adhoc Panel Text"));
	}

	[Fact]
	public void BuyAndPlaceABusinessOnAFreeSquare()
	{
		string prefs;
		string name = Game.NewPlayer(out prefs);
		// With NewPlayer's starting money the Airport cost shows red and the panel stays open. The
		// Gas Station in the next step is affordable, so the panel closes and the squares get
		// colour-coded.
		Game.Do("open \"Buildings Panel\"", "call GameManager SetArrowUp", "call \"Buy Airport\" setBuilding");
		Assert.Equal(Color.red, Game.Get<Text>("Airport Cost").color);
		Assert.True(GameObject.Find("Buildings Panel"));
		Game.Do("call \"Buy Gas Station\" setBuilding");
		Assert.False(GameObject.Find("Buildings Panel"));
		Assert.Equal(Color.green, Game.Get<SpriteRenderer>("Ground5").color);
		Assert.Equal(Color.red, Game.Get<SpriteRenderer>("Ground16").color);
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Ground46").color);
		// Answering No to the confirmation leaves nothing placed on Ground5.
		Game.Do("click Ground5", "call GameManager InactivateConfirmPanelByNo", "wait 0.5");
		Assert.Null(GameObject.Find("GasStation"));
		Game.Do("click Ground6", "call GameManager Confirm", "call GameManager InactivateConfirmPanel", "wait 0.5");
		GameManager gm = Game.Get<GameManager>("GameManager");
		Assert.Equal("Ground6", GameObject.Find("GasStation").GetComponent<Building>().square.name);
		// The money ends at 200,000 after the 50,000 purchase, so a new player starts with
		// 250,000.
		Assert.Equal(200000, gm.money, 100.0);
		Assert.Equal(new double[] { 2.5, 50000 }, new double[] { gm.rate, gm.netWorth });
		Assert.Equal("You have purchased a Gas Station. Money: -50,000, Earning Rate: +2.50", Message());
		Assert.Equal("100", Game.Ask("getItem.php?name=" + name + "&column=GasStation"));
		Assert.Equal("GasStation", Game.Value(name, "Ground6"));
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Ground5").color);

		// ResetBuilding cancels a chosen Farm before it is placed, clearing both the static choice
		// and the highlight on Ground7.
		Game.Do("open \"Buildings Panel\"", "call \"Buy Farm\" setBuilding", "open \"Buildings Panel\"", "call GameManager ResetBuilding", "close \"Buildings Panel\"");
		Assert.Null(ChooseBuilding.currentBuilding);
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Ground7").color);

		// Ground46 was white rather than green, and confirming a Farm there places nothing and
		// clears the static square name and confirm flag.
		Game.Do("open \"Buildings Panel\"", "call \"Buy Farm\" setBuilding", "click Ground46", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "wait 0.5");
		Assert.Null(GameObject.Find("Farm"));
		Assert.Null(GameManager.squareName);
		Assert.False(GameManager.isConfirmed);
	}

	[Fact]
	public void TheEightAssetsAreBoughtAtOnceAndOnlyOnce()
	{
		string name, prefs;
		// With 20,000,000, the asset purchases that follow are paid at once with no square to
		// click: the Helicopter costs 500,000 and adds 25 to the rate.
		GameManager gm = Game.Returning(20000000, 0, out name, out prefs);
		Game.Do("open \"Buildings Panel\"", "call \"Buy Helicopter\" setBuilding");
		Assert.Equal(20000000 - 500000, gm.money, 100.0);
		Assert.Equal(25, gm.rate);
		Assert.Equal("You just bought Helicopter for 500,000. This increases your rate by 25", Message());
		Game.Do("open \"Buildings Panel\"", "call \"Buy Airport\" setBuilding", "open \"Buildings Panel\"", "call \"Buy Dock\" setBuilding",
			"open \"Buildings Panel\"", "call \"Buy Yacht\" setBuilding", "wait 0.5");
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Airport").color);
		Assert.True(Game.Get<Animator>("red copter").values["Copter"]);
		Assert.True(Game.Get<Animator>("Cargo Ship").values["Cargo"]);
		Assert.True(Game.Get<Animator>("Boat").values["Boat"]);
		Assert.Equal("100", Game.Ask("getItem.php?name=" + name + "&column=Boat"));
		double money = gm.money;
		// Buying the same asset again is refused. The money can only have grown since, because the
		// rate is now positive.
		Game.Do("open \"Buildings Panel\"", "call \"Buy Helicopter\" setBuilding");
		Assert.Equal("Helicopter is already owned", Message());
		Assert.True(gm.money >= money);
	}

	[Fact]
	public void ActionModeOpensTheActionPanelWithPrices()
	{
		string name, prefs;
		Game.Returning(400000, 0, out name, out prefs);
		// Clicking a building outside action mode only prompts the player and makes the Action
		// icon blink.
		Game.Do("open \"Buildings Panel\"", "call \"Buy Residential Apartments\" setBuilding", "click Ground5", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "wait 0.5",
			"close Messages", "click ResidentialApartments");
		Assert.Equal("Click the Action icon above to do an action", Message());
		Assert.True(Game.Get<Animator>("ActionLogo").values["ActionBlink"]);
		Game.Do("call ActionLogo ToggleAction");
		Assert.True(Action.ActionOn);
		Assert.Equal("action on", Game.Get<Image>("ActionLogo").sprite.name);
		Game.Do("click ResidentialApartments");
		// Starting from 400,000, these are the prices for the Residential Apartments, and upgrade
		// and insurance show red. Opening the panel also turns action mode off again.
		Assert.Equal("Sell this business for: 240,000", Text("SellText"));
		Assert.Equal("Upgrade this business for: 105,000", Text("UpgradeText"));
		Assert.Equal(Color.red, Game.Get<Text>("UpgradeText").color);
		Assert.Equal("Insure this business for: 900,000", Text("InsureText"));
		Assert.Equal(Color.red, Game.Get<Text>("InsureText").color);
		Assert.False(Action.ActionOn);
		Assert.Equal("action off", Game.Get<Image>("ActionLogo").sprite.name);
	}

	[Fact]
	public void SellUpgradeAndInsureTheChosenBuilding()
	{
		string name, prefs;
		GameManager gm = WithGasStation(out name, out prefs);
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "call GameManager UpgradeBuilding");
		// The asserted upgrade cost and rate gain, 17,500 and 0.875, are each 35% of the Gas
		// Station's 50,000 price and 2.5 rate.
		Assert.Equal(200000 - 17500, gm.money, 100.0);
		Assert.Equal(2.5 + 0.875, gm.rate, 3);
		Assert.Equal("You have upgraded the business. Money: -17,500.00 Rate: +0.88", Message());
		Game.Do("call ActionLogo ToggleAction", "click GasStation", "call GameManager InsureBuilding", "wait 0.3");
		Assert.Equal("You have purchased insurance. Money: -150,000.00", Message());
		// After insurance the server's column for the Gas Station reads 200 instead of the 100
		// stored at purchase.
		Assert.Equal("200", Game.Ask("getItem.php?name=" + name + "&column=GasStation"));
		Game.Do("call ActionLogo ToggleAction", "click GasStation");
		Assert.Equal(Color.grey, Game.Get<Text>("InsureText").color);
		Game.Do("call GameManager InsureBuilding");
		Assert.Equal("You have already insured this business.", Message());

		double money = gm.money, worth = gm.netWorth;
		// The sale is confirmed through the shared confirmation panel, which names the 40,000
		// refund.
		Game.Do("call GameManager ActivateConfirmPanelForBuildingSale", "call GameManager InActivateActionPanel");
		Assert.Equal("Are you sure you want to sell this building? You will get 40,000 back", Text("ConfirmPanel Text"));
		Game.Do("call GameManager Confirm", "call GameManager InactivateConfirmPanel", "wait 0.5");
		Assert.Equal(money + 40000, gm.money, 100.0);
		// Only the base 2.5 is taken off the rate, leaving the upgrade's 0.875, while net worth
		// falls by 10,000.
		Assert.Equal(0.875, gm.rate, 3);
		Assert.Equal(worth - 10000, gm.netWorth, 1.0);
		Assert.Null(GameObject.Find("GasStation"));
		Assert.True(Game.Get<LoadSector>("Ground5").isEmpty);
		Assert.Equal("0", Game.Ask("getItem.php?name=" + name + "&column=GasStation"));
		Assert.Equal("", Game.Value(name, "Ground5"));
	}

	[Fact]
	public void UpgradeAndInsureWithoutTheMoneyAreRefused()
	{
		string name, prefs;
		WithGasStation(out name, out prefs);
		Host.Quit();
		Host.WaitForRequests(10000);
		// Resuming with only 10,000 leaves too little for either the 17,500 upgrade or the
		// insurance.
		Game.Save(name, "addMoney", 10000);
		GameManager gm = Game.Resume(prefs);
		Game.Do("close Messages", "call ActionLogo ToggleAction", "click GasStation", "call GameManager UpgradeBuilding");
		Assert.Equal("Sorry you don't have enough money for this", Message());
		Game.Do("close Messages", "call GameManager InsureBuilding");
		Assert.Equal("Sorry you don't have enough money for this", Message());
		Assert.Equal(0, PlayerPrefs.GetInt("GasStationInsurance"));
		Assert.Equal(2.5, gm.rate);
	}

	[Fact]
	public void TheTutorialLeadsANewPlayerThroughBuyingAndSelling()
	{
		string prefs;
		// With the tutorial kept, each step's message names the next action.
		Game.NewPlayer(out prefs, false);
		Assert.Equal("Buying Tutorial: Click the Home icon to view Businesses for sale", Message());
		Game.Do("open \"Buildings Panel\"", "call GameManager SetArrowUp");
		Assert.Equal("Click the Gas Station icon", Message());
		Game.Do("call \"Buy Gas Station\" setBuilding", "click Ground5");
		Assert.Equal("Click on this square", Message());
		// During the tutorial Ground5 cannot be clicked, so the Gas Station goes on Ground37, the
		// square it points to.
		Assert.False(Game.Get<PolygonCollider2D>("Ground5").enabled);
		Game.Do("click Ground37");
		Assert.Equal("Click check mark for confirmation", Message());
		Game.Do("call GameManager Confirm", "call GameManager InactivateConfirmPanel");
		Assert.Equal("Action Tutorial: Click the List icon to activate Action Mode. The icon should change.", Message());
		Game.Do("open \"Buildings Panel\"", "call \"Buy Farm\" setBuilding", "click Ground6", "call GameManager Confirm",
			"call GameManager InactivateConfirmPanel", "call ActionLogo ToggleAction");
		Assert.Equal("Select the Gas Station we have just placed", Message());
		// While the tutorial asks for the Gas Station, the Farm's collider is disabled so it
		// cannot be chosen, and it is enabled again once the tutorial finishes.
		Assert.False(GameObject.Find("Farm").GetComponent<PolygonCollider2D>().enabled);
		Game.Do("click GasStation");
		Assert.Equal("Select the Sell option", Message());
		Game.Do("call GameManager ActivateConfirmPanelForBuildingSale", "call GameManager InActivateActionPanel");
		Assert.Equal("Click check mark for confirmation", Message());
		Game.Do("call GameManager Confirm", "call GameManager InactivateConfirmPanel");
		Assert.Equal("demofinished", PlayerPrefs.GetString("demofinished"));
		Assert.False(GameObject.Find("Skip Demo"));
		Assert.True(GameObject.Find("Farm").GetComponent<PolygonCollider2D>().enabled);

		// SkipDemo on a second new player removes the tutorial arrow and the skip button.
		Game.NewPlayer(out prefs, false);
		Game.Do("call GameManager SkipDemo");
		Assert.False(GameObject.Find("ArrowUp"));
		Assert.False(GameObject.Find("Skip Demo"));
	}
}
