/*
 * Runs a random business-event system on top of the GameManager's money and rate. On every frame
 * where nothing else is on screen, Update rolls a number. A roll that falls inside the tables and
 * whose prerequisite is met becomes the pending event: its row is copied into the static current*
 * fields and shown by ActivateScenarioPanel. ImplementScenario later applies that row's money and
 * rate fractions, shows any follow-up, plays animations and sounds, and clears the pending state,
 * while ResetScenario clears it without applying anything. Prerequisites are either scene object
 * names or flags kept in PlayerPrefs, which acceptance can write and showing a Bad event can
 * clear; a separate pair of methods toggles the free-cash panel and its blink cues.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// The private tables below and prereqSprites are parallel arrays indexed by the same event number,
/// so row i of each describes one event. Adding, removing or reordering an event means editing
/// every table at the same position. Update bounds its roll by GoodBad.Length alone and then
/// indexes all the others with that number, so none of them may be shorter than GoodBad.
/// </summary>
public class Scenarios : MonoBehaviour
{

	/// <summary>
	/// Activated when an event is picked and a row is pending; no method in this component hides it
	/// again.
	/// </summary>
	public GameObject scenarioPanel;
	/// <summary>
	/// Shown by ImplementScenario only when the row has follow-up text and hidden otherwise; its
	/// first child Text receives that text, and the object named FollowUpImage receives the event
	/// sprite.
	/// </summary>
	public GameObject followUpPanel;
	/// <summary>
	/// Toggled by ActivateAdIncentive and DeActivateAdIncentive; the first Text under it must carry
	/// an Animator with a FreeBlink bool parameter.
	/// </summary>
	public GameObject freeCashPanel;

	/// <summary>
	/// Replaced in Start by the scene object named GameManager, so any Inspector assignment is
	/// overwritten. Every money and rate read and write in this component goes through that
	/// object's GameManager component.
	/// </summary>
	public GameObject gameManager;

	/// <summary>
	/// Holds whichever text animator ImplementScenario last triggered, MoneyText or RateText. It is
	/// reassigned right before each use, so its earlier value never matters.
	/// </summary>
	public Animator anim;
	/// <summary>
	/// White tint whose alpha is switched to show or hide the scenario and follow-up images; Start
	/// initialises it as white with zero alpha, and the panel methods change only its alpha.
	/// </summary>
	private Color imageTint;

	/// <summary>
	/// Overwritten on every frame that passes Update's gate; only values below GoodBad.Length
	/// select a row, and everything above is discarded.
	/// </summary>
	public int scenarioNumber;

	/// <summary>
	/// The current* statics hold a snapshot of the pending row copied out of the tables. Because
	/// they are static, every instance of this component and any other script share the same
	/// values, and they stay set until ImplementScenario or ResetScenario clears them.
	/// </summary>
	public static string currentScenario;
	/// <summary>
	/// Prompt text of the pending row, the same string passed to ActivateScenarioPanel.
	/// </summary>
	public static string currentScenarioText;
	/// <summary>
	/// Prerequisite of the pending row. It is assigned only when the row has one, and it is null at
	/// start and after each clear.
	/// </summary>
	public static string currentPreReq;
	/// <summary>
	/// Follow-up text of the pending row. Empty means ImplementScenario hides the follow-up panel
	/// and skips the loss sound.
	/// </summary>
	public static string currentFollowUp;
	/// <summary>
	/// Flag name the pending row clears from PlayerPrefs when a Bad event is shown, or empty.
	/// </summary>
	public static string currentRemoves;
	/// <summary>
	/// Fraction of current money removed on acceptance; a negative value adds money instead.
	/// </summary>
	public static float currentMoneyEffect;
	/// <summary>
	/// Fraction of current rate added on acceptance; a negative value lowers the rate.
	/// </summary>
	public static float currentRateEffect;
	/// <summary>
	/// -1 means no event is pending. Update picks a new row only while this is -1, so once set, an
	/// event stays pending until ImplementScenario or ResetScenario puts it back.
	/// </summary>
	public static int currentScenarioIndex = -1;

	/// <summary>
	/// Sprite shown on both the scenario and follow-up panels; when it is null, both images are
	/// hidden through a zero alpha.
	/// </summary>
	public static Sprite currentScenarioSprite;
	/// <summary>
	/// Shown for Good rows and hidden for Bad rows by ActivateScenarioPanel.
	/// </summary>
	public Image scenarioImageNO;
	/// <summary>
	/// Indexed by row number in step with the tables below. Its length must reach GoodBad.Length or
	/// a high roll throws, and a null entry leaves the event images hidden.
	/// </summary>
	public Sprite[] prereqSprites;

	/// <summary>
	/// Event keys. A repeated key is one event split into several outcomes. Rows 0 to 3 are all
	/// Rival, with the same 0.30 money cost but rate effects of 0.06, 0.03, 0.12 and 0, so the
	/// random roll has already decided the outcome before the player sees the prompt.
	/// </summary>
	private string[] scenarioName = new string[] { "Rival",   
		"Rival", 
		"Rival", 
		"Rival", 
		"ResearchOil",
		"ResearchOil",
		"ResearchOil",
		"ResearchFarm",
		"ResearchFarm",
		"ResearchFarm",
		"ResearchEnergy",
		"ResearchEnergy",
		"ResearchEnergy",
		"ResearchFactory",
		"ResearchFactory",
		"ResearchFactory",
    "ResearchFarm",
    "ResearchOil",
    "ResearchEnergy",
    "ResearchFactory",
    "PressGood",
    "PressGood",
    "PressGood",
    "PressGood",
    "PressBad",
    "PressBad",
    "PressBad",
    "PressBad",
    "PoachEmployee",
    "PoachEmployee",
    "PoachEmployee",
    "PoachEmployee",
    "EmployeePoached",
    "Lobbyist",
    "Lobbyist",
    "Lobbyist",
    "Lobbyist",
    "CooktheBooks",
    "SECAudit",
    "TaxEvasion",
    "Audit",
    "LoaneeDefault",
    "RiskyTrades",
    "RiskyTrades",
    "RiskyTrades",
    "RiskyTrades",
    "HedgeRisk",
    "HedgeRisk",
    "HedgeRisk",
    "HedgeRisk",
    "Hack",
    "Hack",
    "Hack",
    "Hack",
    "Hacked",
    "NewTech",
    "NewTech",
    "NewTech",
    "NewTech",
    "Copy",
    "Copy",
    "Copy",
    "Copy",
    "Copied",
    "Organic",
    "Organic",
    "Organic",
    "Organic",
    "GM",
    "GM",
    "GM",
    "GM",
    "Drought",
    "Pests",
    "Union",
    "Fire",
    "OilSpill",
    "Wolves",
    "FarmHand",
    "SunBurn",
    "Downpour",
    "UnhappyAnimals",
    "AccidentFarm",
    "KidnappedCow",
    "Locusts",
    "CostIncrease",
    "FireGasStation",
    "TaintedGas",
    "GreenGas",
    "GasStationRobbery",
    "GasStationGraffiti",
    "FireHighRise",
    "NoisyNeighbors",
    "LateRent",
    "AptSecurity",
    "AptLeak",
    "PlaneCrash",
    "AirportTheft",
    "AirportLuggage",
    "ConfusingAirport",
    "VIPAirport",
    "Threat",
    "WeatherDelay",
    "JetFuel",
    "Grounded",
    "Hijacked",
    "EngineFail",
    "Discrimination",
    "OilySeas",
    "Collision",
    "MissingContainer",
    "Titanic",
    "DrugPortal",
    "DockUnion",
    "Overload",
    "Competitor",
    "Infrastructure",
    "CleanEnergy",
    "BurstPipeline",
    "RivalReserves",
    "NewReserves",
    "Explore",
    "Explore",
    "Explore",
    "Explore",
    "Explosion",
    "BribeGovt",
    "BriberyGoneBad",
    "Obsolete",
    "ServersDown",
    "Sued",
    "NoisyFans",
    "ConfusedBirds",
    "NoWind",
    "FossilFuelLobby",
    "Boring",
    "ResearchTVHQ",
    "ResearchTVHQ",
    "ResearchTVHQ",
    "ResearchTVHQ",
    "Actor",
    "CopterRepair",
    "MileHighBusiness",
    "Cloudy",
    "AngryBirds",
    "PlugItIn",
    "OSHA",
    "ExplosionFactory",
    "NoisyFactory",
    "AirPollution",
    "OldEquipment",
    "YachtRepairs",
    "InternationalWaters" };

	/// <summary>
	/// Requirement for each row. Empty means the row is always eligible. Otherwise the name must be
	/// stored as its own value in PlayerPrefs or match an active scene object. Besides building
	/// names it holds event flags: row 38 (SECAudit) needs CooktheBooks, row 40 (Audit) needs
	/// TaxEvasion, row 120 (NewReserves) needs Explore and row 127 needs BribeGovt.
	/// </summary>
	private string[] prereqs = new string[] { string.Empty,   
		string.Empty,
		string.Empty,
		string.Empty,
		"Refinery",
		"Refinery",
		"Refinery", 
		"Farm",
		"Farm",
		"Farm",
		"PowerStation",
		"PowerStation",
		"PowerStation",  
		"Factory",
		"Factory",
		"Factory",
    "Farm",
		"Refinery",
		"PowerStation", 
		"Factory",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
		"CooktheBooks",
    string.Empty,
    "TaxEvasion",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "Skyscraper",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice", 
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice", 
		"SmallOffice",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
		"Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Factory",
    "Factory",
    "Refinery",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "Farm",
    "GasStation",
    "GasStation",
    "GasStation",
    "GasStation",
    "GasStation",
    "GasStation",
    "ResidentialHighRise",
    "ResidentialHighRise",
    "ResidentialApartments",
    "ResidentialHighRise",
    "ResidentialApartments",
    "Airport",
    "Airport",
    "Airport",
    "Airport",
    "Airport", 
		"Airport",
    "Airline",
    "Airline",
    "Airline",
    "Airline",
    "Airline",
    "Airline",
    "Dock",
    "Dock",
    "Dock",
    "Dock",
    "Dock",
    "Dock",
    "PowerStation",
    "PowerStation",
    "PowerStation",
    "PowerStation",
    "Refinery",
    "Refinery",
    "Explore",
    "Refinery",
    "Refinery",
    "Refinery",
    "Refinery",
    "Refinery",
    "Refinery",
    "BribeGovt",
    "SmallOffice",
    "SmallOffice",
    "SmallOffice",
    "Windmills",
    "Windmills",
    "Windmills",
    "Windmills",
    "TVHQ",
    "TVHQ",
    "TVHQ",
    "TVHQ",
    "TVHQ",
    "TVHQ",
    "Copter",
    "Copter",
    "SolarField",
    "SolarField",
    "SolarField",
    "Factory",
    "Factory",
    "Factory", 
		"Factory",
    "Factory",
    "Yacht",
    "Yacht"};

	/// <summary>
	/// Prompt shown on the scenario panel for each row. The percentages quoted in the text are
	/// never read by code; the amounts actually applied come only from scenarioMoney and
	/// scenarioRate, so a wording change and a number change have to be made separately.
	/// </summary>
	private string[] scenarioText = new string[] { "It’s time to show them who’s boss. Attempt to buy out a rival. The takeover will cost you 30% of your money. What do you say?",   
		"It’s time to show them who’s boss. Attempt to buy out a rival. The takeover will cost you 30% of your money. What do you say?",
		"It’s time to show them who’s boss. Attempt to buy out a rival. The takeover will cost you 30% of your money. What do you say?",
		"It’s time to show them who’s boss. Attempt to buy out a rival. The takeover will cost you 30% of your money. What do you say?", 
		"Genius is in your DNA! Invest in researching oil. Researching new drilling techniques will cost you 20% of your money. The choice is yours.",
		"Genius is in your DNA! Invest in researching oil. Researching new drilling techniques will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching oil. Researching new drilling techniques will cost you 20% of your money. The choice is yours.",
		"Genius is in your DNA! Invest in researching Agriculture. New farming technology will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching Agriculture. New farming technology will cost you 20% of your money. The choice is yours.",
		"Genius is in your DNA! Invest in researching Agriculture. New farming technology will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching Renewable Energy. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching Renewable Energy. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching Renewable Energy. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA. Invest in researching new Products. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA. Invest in researching new Products. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA. Invest in researching new Products. This will cost you 20% of your money. The choice is yours.", 
    "Genius is in your DNA! Invest in researching Agriculture. New farming technology will cost you 20% of your money. The choice is yours.",
		"Genius is in your DNA! Invest in researching oil. Researching new drilling techniques will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA! Invest in researching Renewable Energy. This will cost you 20% of your money. The choice is yours.", 
		"Genius is in your DNA. Invest in researching new Products. This will cost you 20% of your money. The choice is yours.", 
		"Goodness should be shared! It’s time the world hears of how amazing you are. Hold a press conference that promotes your business. This will increase your earning rate by 5%.",
		"Goodness should be shared! It’s time the world hears of how amazing you are. Hold a press release that promotes your business",
    "Goodness should be shared! It’s time the world hears of how amazing you are. Hold a press conference that promotes your business. This will increase your earning rate by 5%.", 
		"Goodness should be shared! It’s time the world hears of how amazing you are. Hold a press conference that promotes your business. This will increase your earning rate by 5%.", 
		"Unbelievable! How dare they? It’s time the world hears about this. Hold a press conference that undermines your competition.",
		"Unbelievable! How dare they? It’s time the world hears about this. Hold a press conference that undermines your competition.", 
		"Unbelievable! How dare they? It’s time the world hears about this. Hold a press conference that undermines your competition.", 
		"Unbelievable! How dare they? It’s time the world hears about this. Hold a press conference that undermines your competition.", 
		"Serves them right! You’re much nicer anyway. Poach a key employee from your competition?", 
		"Serves them right! You’re much nicer anyway. Poach a key employee from your competition?", 
		"Serves them right! You’re much nicer anyway. Poach a key employee from your competition?", 
		"Serves them right! You’re much nicer anyway. Poach a key employee from your competition?", 
		"Does loyalty have no value these days? A key employee has left your company to join the competition. This will decrease your earning rate by 10%.",
		"Hire a lobbyist to promote your interests? This will cost you 25% of your money.", 
		"Hire a lobbyist to promote your interests? This will cost you 25% of your money.", 
		"Hire a lobbyist to promote your interests? This will cost you 25% of your money.", 
		"Hire a lobbyist to promote your interests? This will cost you 25% of your money.", 
		"Hire a creative accountant to help you “increase” your earnings? This will cost you 10% of your money.", 
		"Leaked documents show that you've been cooking the books in terms of revenue, you're being fined 50% of your money and your earning rate is corrected down 20%",
		"Some things just have to be kept a secret. Use a foreign bank to shelter your funds from taxes.", 
		"You are being audited. The IRS has found some irregularities in your filings, and after further investigation, you are found guilty of Tax Evasion. You are fined 50% of your money.",
		"Learn to trust more wisely! One of your biggest loanee’s has defaulted. You lose 40% of your earning rate.", 
		"What’s life without a little adventure? Engage in high risk - high payoff trades to boost income? This will cost you 20% of your money.", 
		"What’s life without a little adventure? Engage in high risk - high payoff trades to boost income? This will cost you 20% of your money.", 
		"What’s life without a little adventure? Engage in high risk - high payoff trades to boost income? This will cost you 20% of your money.", 
		"What’s life without a little adventure? Engage in high risk - high payoff trades to boost income? This will cost you 20% of your money.", 
		"Better safe than Sorry! Reduce your risk by hedging? This will cost you 20% of your money.", 
		"Better safe than Sorry! Reduce your risk by hedging? This will cost you 20% of your money.", 
		"Better safe than Sorry! Reduce your risk by hedging? This will cost you 20% of your money.", 
		"Better safe than Sorry! Reduce your risk by hedging? This will cost you 20% of your money.", 
		"They didn't call you GEEK for nothing in high school. Hack your competitions network to gain a competitive advantage? This will cost you 20% of your money.", 
		"They didn't call you GEEK for nothing in high school. Hack your competitions network to gain a competitive advantage? This will cost you 20% of your money.", 
		"They didn't call you GEEK for nothing in high school. Hack your competitions network to gain a competitive advantage? This will cost you 20% of your money.", 
		"They didn't call you GEEK for nothing in high school. Hack your competitions network to gain a competitive advantage? This will cost you 20% of your money.", 
		"You’ve been HACKED! It's true what they say: the geeks do run this world! You lose 20% of your money.", 
		"Experimenting can produce amazing results! New technology is available, but it is still too early to tell if it will be profitable. Implementing this will cost you 25% of your money, what do you say?", 
		"Experimenting can produce amazing results! New technology is available, but it is still too early to tell if it will be profitable. Implementing this will cost you 25% of your money, what do you say?", 
		"Experimenting can produce amazing results! New technology is available, but it is still too early to tell if it will be profitable. Implementing this will cost you 25% of your money, what do you say?", 
		"Experimenting can produce amazing results! New technology is available, but it is still too early to tell if it will be profitable. Implementing this will cost you 25% of your money, what do you say?", 
		"Meow! Here kitty kitty kitty, the copy cat is in the house! Copy your competition's technology? This will cost you 20% of your money.", 
		"Meow! Here kitty kitty kitty, the copy cat is in the house! Copy your competition's technology? This will cost you 20% of your money.", 
		"Meow! Here kitty kitty kitty, the copy cat is in the house! Copy your competition's technology? This will cost you 20% of your money.", 
		"Meow! Here kitty kitty kitty, the copy cat is in the house! Copy your competition's technology? This will cost you 20% of your money.", 
		"Trust no one. Your technology has been copied. You lose 20% of your money.", 
		"Genetically modified who? Invest in organic produce instead? This will cost you 20% of your money.", 
		"Genetically modified who? Invest in organic produce instead? This will cost you 20% of your money.", 
		"Genetically modified who? Invest in organic produce instead? This will cost you 20% of your money.", 
		"Genetically modified who? Invest in organic produce instead? This will cost you 20% of your money.", 
		"Organic produce is a scam, everybody knows that. Invest in genetically modified produce? This will cost you 20% of your money.", 
		"Organic produce is a scam, everybody knows that. Invest in genetically modified produce? This will cost you 20% of your money.", 
		"Organic produce is a scam, everybody knows that. Invest in genetically modified produce? This will cost you 20% of your money.", 
		"Organic produce is a scam, everybody knows that. Invest in genetically modified produce? This will cost you 20% of your money.", 
		"Rain rain DON’T go away and definitely come back another day! Drought has greatly reduced your output. Importing water costs you 10% of money and you lose 10% in earning rate.", 
		"What a nuisance! This must be stopped! Your farms have been attacked by a strange pest. Fighting the pests costs you 10% money and 10% earning rate.", 
		"Workers unite! Workers have formed a union to bargain for higher wages. This costs you 10% money and 10% earning rate.", 
		"Stop, drop and roll! Theres been an emergency! Factory catches on Fire. Damage costs you 15% of your money.", 
		"The slopes are looking slippery! There has been an oil spill. Cleanup will cost you 20% of your money.", 
		"Good heavens! Looks like the big, bad wolf really does exist. A pack of wolves came and caused mischief in your farm last night! You need to upgrade your security. This will cost you 10% of your income.", 
		"Farm life isn't for everyone. A few of your helping hands have moved to bigger and better places. You’ll need to find new help and then train them. This decreases your earnings by 2%", 
		"Ever heard of sunscreen? One of your workers got sunburned while working in your farm and claims workers comp. You should take care of this right away, it will cost you 2% of your profits.", 
		"It’s raining, it’s pouring, the old man is snoring— a little too much. Heavy rains have ruined many crops in your farm. Recover what you can and don’t fret— better days are on their way. This will cost you 2% of your profits.", 
		"What do you get if you cross an angry sheep and a moody cow? An animal that’s in a baaaaaad moooood. You will need to pamper your animals a bit, they are not responding as well as you’d like. This will cost you 2% of your rate.", 
		"Yikes!! Theres been a tractor accident, call the emergency right away. You will need to make sure that your employee is okay. This will cost you 2% of your money.", 
		"Your favorite cow Molly looks a bit different. Hmm. It seems as if your “friendly neighbor” has kidnapped Molly and replaced her with another cow. Look into this matter and set things straight. This will cost you 2% of your profits.", 
		"Bzzzzzz! Bzz! Bzzz! Locusts have gone all Biblical on your crops. Hurry call the exterminator before any more damage can occur.", 
		"Uh oh! Gas prices have increased dramatically and that’s never a good thing. This will cost you 2% of your profits.", 
		"A terrible thing has happened! There’s been a fire at your gas station! Drop everything and call the fire department quick. This will cost you 2% of your money.", 
		"You’ve been duped! What has the world come to? Your gas provider has been providing you with an extremely watered down, low quality gas. You will need to change providers and this will cost you 2% of your profits.",
		"Unfortunately for you, the world is going through an environment-friendly phase. Fewer gaz guzzlers and more electric cars means your earning rate decreases by 2%.", 
		"You’ve been robbed! What a horrific experience! They took almost everything and destroyed whatever little that was left. It will cost you 2% of your money to get your business back and running.", 
		"Oh dear, last night a couple of teenagers thought your gas station was a canvas for their graffiti. Although you do enjoy their art, you’ll have to clean it up. This will cost you 2% of your money.", 
		"A terrible thing has happened! There’s been a fire at your residential high-rise! Drop everything and call the fire department quick. This will cost you 20% of your earning rate.", 
		"What is that commotion? The young couple renting out on the fifth floor is just too noisy! The other tenants are getting upset and some are threatening to leave. Find a way to resolve the problem, this will cost you 20% of your income.", 
		"Enough is enough! Apartment 302B’s tenants are late on their rent payment again. This will cost you 2% of your income.", 
		"Goodness! There’s been a break-in at apartment 900C. How did they get up there in the first place? You’ll need to upgrade your security. This will cost you 20% of your income.", 
		"Ew! A few of your tenants are complaining about their plumbing! Again! Send your maintenance crew over to take a look at it right away. A bad plumbing situation is uncomfortable for everyone. This will cost you 4% of your money.", 
		"Oh Goodness! A terrible thing has happened! There’s been a plane crash at your airport. Thankfully no one was hurt. This will cost you 10% of your money.", 
		"There’s been a theft at the airport duty free. Someone has stolen some really expensive perfume. You’ll need to head over and see what happened. This will cost you 1% of your earning rate.", 
		"Oh dear! Somebody is complaining that their luggage has been stolen. They are claiming that they had some really expensive goods in their luggage. You will need to upgrade your security. This will cost you 2% of your income.",
		"Wahhh! Waaah! There’s a little girl crying that can’t find her parents. You will need to help her get to her destination safely and make sure that these sort of incidents do not occur again. This will cost you 1% of your money.", 
		"The senator of your city is returning home after a very long time. The city is eagerly awaiting his return and you must prepare a grand welcome back for the senator. This will cost you 5% of your income.", 
		"Code RED! There’s been a terrorist threat in your airport! Keep calm but act quick! You need to be on guard and upgrade your security! This will cost you 10% of your money.", 
		"Uh oh! There’s been bad weather and a lot of flights have been cancelled. Passengers are getting angry and accommodations need to be made. This will cost you 5% of your earning rate.", 
		"Fuel prices have sky rocketed! This can only mean bad news for you. This will cost you 5% of your income.", 
		"An electrical fault in your aircraft grounds half your fleet. Costing you 5% of your profits", 
		"HIJACKED! Your aircraft gets hijacked by a group of international terrorists. This makes other customers also cancel their flights with you. This costs you 5% of money and 5% of income.", 
		"MAY DAY MAY DAY! One of your engines has failed, an emergency landing was needed. This costs you 5% in revenue as you had to reimburse all passengers.", 
		"You are being sued by a group of ageing air hostesses for age discrimination. You've opted to settle out of court for 10% of your money.", 
		"There has been an oil spill in the ocean. This has caused delays for incoming shipments. Carriers are choosing other ports nearby and this is causing a reduction in revenue of about 10%", 
		"Two carriers have collided causing a huge mess in the seas. This delays other ships as well as proves quite costly to clean up. You lose 10% of revenue and will cost 10% of money to clean up.", 
		"A container went missing: what are we? the Bermuda triangle!? Carriers don't like that and this causes you to lose 5% of revenue.", 
		"A huge chunk of an iceberg floated all the way from the Arctic and crashed into a ship. Slowing traffic once again causes you to lose 5% of revenue.", 
		"Local gang members use your docks to transport drugs and other illegal goods. You need to beef up security this will cost you 5% of your money.", 
		"Dock workers unionize against you demanding higher pay. Increase their pay by 5% (reduction in revenue) to avoid a strike.", 
		"Due to incredibly high temperatures, the electricity grid is over loaded causing rolling blackouts. resulting in loss of revenue of 5%", 
		"A new electricity provider comes to town and customers are switching providers due to an aggressive marketing campaign. You lose 3% of revenue.", 
		"Powerful storms have caused damage to your power infrastructure. Repairs will cost 10% of your money.", 
		"More customers are moving away from energy based on fossil fuels and are moving towards renewable sources of energy. this will reduce your earning rate by 5%", 
		"A major pipeline has burst that will cost you 10% of your money to fix and will reduce your earnings rate by 10%", 
		"Your main rival has discovered new oil reserves allowing them to sell more cheaply, thereby cutting your future profits. Earnings rate decreases by 10%", 
		"You have just discovered new oil reserves. This will increase your earnings rate by 10%", 
		"Invest in exploration of oil reserves? This will be a very costly endeavor but not guaranteed to be fruitful. Exploration will cost about 20% of your money. What do you say?",
		"Invest in exploration of oil reserves? This will be a very costly endeavor but not guaranteed to be fruitful. Exploration will cost about 20% of your money. What do you say?", 
		"Invest in exploration of oil reserves? This will be a very costly endeavor but not guaranteed to be fruitful. Exploration will cost about 20% of your money. What do you say?", 
		"Invest in exploration of oil reserves? This will be a very costly endeavor but not guaranteed to be fruitful. Exploration will cost about 20% of your money. What do you say?", 
		"An explosion has occurred in your refinery. This results in reduced revenue of 5%", 
		"You are facing a lot of red tape, but there is a quicker way...Pay off a foreign government official to get access to lucrative oil reserves? This will cost 10% but increase your earnings by 20%", 
		"Foreign government gets overthrown and holds your oil company’s executives accountable for past corruption. You lose access to you future earnings (20%) and this will cost you 20% of your money to resolve.", 
		"Remember the typewriter? A new innovation has made your flagship product obsolete. You lose 10% of your earning rate", 
		"Servers go down causing customers to get angry. Your delay in rectifying the issue caused some big customers to switch hosts. You lose 5% of revenue.", 
		"You are being sued for copyright infringement, fighting this lawsuit will cost you 10% of your money.", 
		"Neighbors are complaining about the noise caused by the wind turbines. You will need to pay for some noise canceling improvements. This will cost you 2% of your money.", 
		"Birds keep crashing into the wind turbines. Cleanup is getting expensive, you need to invest in deterring technology that keeps birds away. A scarecrow won’t do. This will cost you 2% of your money.", 
		"Hello Global warming! The weather changes are really messing with your business the wind has stopped blowing! You need to re-orient your turbines towards the wind. This will cost you 2% of your money.", 
		"Fossil fuel supporters have lobbied for laws that will promote fossil fuels over renewable energy. Customers no longer get tax rebates to get energy from renewable sources, many are switching to fossil fuel sources. Your revenue gets reduced by 5%.", 
		"Zzzz! Your shows are being used as a sleep aid! Boring! Advertisers are not happy with your viewership numbers and a number of them have pulled out of renewing contracts. This has resulted in a reduced earning rate by 2%", 
		"Originality never fails to impress! Out with the old, and in with the new. Increase your spending on new ideas to boost ad revenues by spending 10%?", 
		"Originality never fails to impress! Out with the old, and in with the new. Increase your spending on new ideas to boost ad revenues by spending 10%?", 
		"Originality never fails to impress! Out with the old, and in with the new. Increase your spending on new ideas to boost ad revenues by spending 10%?", 
		"Originality never fails to impress! Out with the old, and in with the new. Increase your spending on new ideas to boost ad revenues by spending 10%?", 
		"Diva on set! Diva on set! Popular actor in your biggest show threatens to leave if you don’t give them a huge pay raise. The nerve! This costs you 5% of your money.", 
		"Stop being such a cheap skate! Your helicopter needs repairs. Repairs will cost you 5% of your money.", 
		"A certain billionaire investor likes to do business in style—mid air! He has his eye on your new ride and gives you a cash boost of 10%",
    "Gloomy weather equals gloomy business.The city has had a lot of cloudy days causing your expected income from energy generated by solar panels to fall by 10%",
		"Bulls eye! Birds are constantly using the panels as target practice. You will need to invest in extra deterrence to stop this mess once and for all. This will cost you 5% of your money",
		"Somebody forgot to plug in the solar field to the grid, this decreases your earnings by 5%", 
		"City Inspectors have suspended work in the factory citing unsafe working conditions. This decreases your earning rate by 10%", 
		"A hge explosion in your Factory causes work to shut down. Clean up will cost you 10% of your money and your earning rate has decreased by 10% due to the shut down.", 
		"Neighbors complain of the noise pollution. You will need to pay some of them off to avoid more trouble. This will cost 5%", 
		"Protesters are not happy with the air quality of the city and laying the blame on factories like yours. Avoid further trouble by investing in cleaner equipment. This will cost you 10% of your money.", 
		"Your Factory has got very old equipment and is struggling to be as efficient as the competition's. Invest in new equipment to boost productivity? This will cost you 10% of your money.", 
		"Yacht catches on fire. Repairs will cost you 2% of your money.", 
		"Certain business can only be done in international waters. A billionaire investor likes your new ride and gives you a cash boost of 10%."};

	/// <summary>
	/// Tone of each row. ActivateScenarioPanel compares against the exact string "Bad", so any
	/// other value, including a misspelling, is treated as Good.
	/// </summary>
	private string[] GoodBad = new string[] { "Good",
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Good", 
		"Bad", 
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good",
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Good", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad",
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Good", 
		"Good", 
		"Good", 
		"Good", 
		"Bad", 
		"Bad", 
		"Good", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Bad", 
		"Good", 
		"Bad", 
		"Good" };

	/// <summary>
	/// Fraction of current money removed on acceptance, applied as money -= money * value. With
	/// money at 200000, row 0 (0.30) removes 60000 and leaves 140000, while row 39 (TaxEvasion,
	/// -0.30) raises 200000 to 260000. A zero leaves money unchanged and fires no money animation.
	/// </summary>
	private float[] scenarioMoney = new float[] { 0.30f,
		0.30f, 
		0.30f, 
		0.30f, 
		0.20f,
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f,
		0.20f,
		0.20f,
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0.25f, 
		0.25f, 
		0.25f, 
		0.25f, 
		0.10f, 
		0.50f, 
		-0.30f,
		0.50f,
		0f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.25f, 
		0.25f, 
		0.25f, 
		0.25f, 
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f, 
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.20f,
		0.10f, 
		0.10f, 
		0.10f,
		0.15f, 
		0.20f,
		0.10f,
		0f,
		0f,
		0f,
		0f, 
		0.02f, 
		0f, 
		0.02f, 
		0f,
		0.02f, 
		0f, 
		0f,
		0.02f, 
		0.02f, 
		0f, 
		0f, 
		0f,
		0f, 
		0.04f, 
		0.10f, 
		0f, 
		0.02f,
		0.01f, 
		0.05f,
		0.10f, 
		0f, 
		0f, 
		0f, 
		0.05f, 
		0f, 
		0.10f, 
		0f, 
		0.10f, 
		0f, 
		0f, 
		0.05f, 
		0f, 
		0f,
		0f,
		0.10f,
		0f,
		0.10f,
		0f,
		0f,
		0.20f, 
		0.20f, 
		0.20f, 
		0.20f, 
		0f,
		0.10f, 
		0.20f, 
		0f, 
		0f, 
		0.10f, 
		0.02f, 
		0.02f, 
		0.02f, 
		0f, 
		0f, 
		0.10f, 
		0.10f, 
		0.10f,
		0.10f,
		0.05f,
		0.05f,
		-0.10f,
		0f,
		0.05f,
		0f,
		0f,
		0.10f,
		0.05f,
		0.10f,
		0.10f,
		0.02f,
		-0.10f };

	/// <summary>
	/// Fraction of current rate added on acceptance, applied as rate += rate * value. At rate 500,
	/// row 0 (0.06) gives 530 and row 41 (LoaneeDefault, -0.40) gives 300. Because each value
	/// scales the current rate, successive events compound: two 0.10 gains take 500 to 550 and then
	/// to 605.
	/// </summary>
	private float[] scenarioRate = new float[] { 0.06f,
		0.03f, 
		0.12f, 
		0f, 
		0.04f,
		0.02f, 
		0.08f, 
		0.04f, 
		0.02f, 
		0.08f, 
		0.04f, 
		0.02f, 
		0.08f, 
		0.04f, 
		0.02f, 
		0.08f, 
		0f, 
		0f, 
		0f, 
		0f, 
		0.05f,
		-0.02f,
		0.05f,
		0.05f, 
		0.10f, 
		0.10f, 
		0.10f, 
		-0.10f,
		0.05f, 
		0.05f, 
		0.05f, 
		-0.05f, 
		-0.10f, 
		0.10f, 
		0.10f, 
		0.10f, 
		0f, 
		0.05f, 
		-0.20f,
		0f,
		0f,
		-0.40f,
		0.10f,
		0.05f,
		0.20f,
		0f,
		0.05f,
		0.02f,
		0.08f,
		0f,
		0.05f,
		0.02f,
		0.08f,
		0f,
		0f,
		0.10f,
		0.05f,
		0.20f,
		0f,
		0.05f,
		0.02f, 
		0.08f, 
		0f,
		0f, 
		0.04f,
		0.02f,
		0.08f, 
		0f, 
		0.05f,
		0.02f,
		0.08f,
		0f,
		-0.10f,
		-0.10f,
		-0.10f,
		0f,
		0f,
		0f,
		-0.02f,
		-0.02f, 
		-0.02f, 
		-0.02f, 
		0f,
		-0.02f,
		0f,
		-0.02f,
		0f,
		-0.02f,
		-0.02f,
		0f,
		0f,
		-0.20f,
		-0.20f,
		-0.02f,
		-0.20f,
		0f,
		0f,
		-0.01f,
		0f,
		0f,
		0f,
		0f, 
		-0.05f,
		-0.05f,
		-0.05f,
		-0.05f,
		-0.05f,
		0f,
		-0.10f,
		-0.10f,
		-0.05f,
		-0.05f,
		0f,
		-0.05f, 
		-0.05f, 
		-0.03f, 
		0f,
		-0.05f,
		-0.10f,
		-0.10f,
		0.10f, 
		0.10f, 
		0.05f, 
		0.20f, 
		0f,
		-0.05f,
		0.20f,
		-0.20f,
		-0.10f,
		-0.05f,
		0f,
		0f,
		0f,
		0f,
		-0.05f,
		-0.02f,
		0.02f,
		0.01f,
		0.04f,
		0f,
		0f,
		0f, 
		0f, 
		-0.10f, 
		0f, 
		-0.05f, 
		-0.10f, 
		-0.10f, 
		0f, 
		0f, 
		0.02f, 
		0f, 
		0f };



	/// <summary>
	/// Text for the follow-up panel after acceptance, aligned row by row with the tables above. An
	/// empty string keeps that panel hidden and also suppresses the BailoutsLogo sound in
	/// ImplementScenario when the rate falls.
	/// </summary>
	string[] followUp = new string[] { "Your takeover was successful and results in an increase in your earning rate by 6%. Good Job!",
		"Your takeover was successful. But it only results in an increase in your earning rate by 3%. Not bad!", 
		"Your takeover was hugely successful and results in an incredible increase in your earning rate of 12%. Well Done!", 
		"Your takeover was not successful and unfortunately you spent a lot of money in your attempted takeover.", 
		"Your R&D department was able to engineer cheaper blend of oil. Your earning rate increased by 4%.", 
		"Your R&D department was able to engineer a blend of oil that is more lubricated than others. Your earning rate increased by 2%.", 
		"Your R&D department was able to engineer a cleaner and cheaper blend of oil that will outsell competing blends. Your earning rate increased by 8%.", 
		"Your research was successful, you have found how to grow corn in half the time it normally takes. This increases your profits by 4%.", 
		"Your research was successful, you were able to cut down on the amount of fertilizer it takes to grow corn. This increases your profits by 2%.", 
		"Woah Cob! Look how big your corn grows! Demand is high for such a premium product! This increases your profits by 8%.", 
		"Electricity transmission rates have improved Cutting down your cost. This will increase your profits by 4%.", 
		"Your research has led to improvements in the infrastructure. This will increase your profits by 2%.", 
		"Nuclear fission is now viable! You figured out how to produce more energy than it takes to conduct the reaction. This will increase your profits by 8%.", 
		"Your research has led you to improve efficiency. The increased efficiency results in a 4% profit increase.", 
		"R&D suggests newer equipment in certain part of the factory will speed up production. The increased efficiency results in a 2% profit increase.", 
		"Revolutionary techniques have allowed you to cut down wait time by 10%. The increased efficiency results in a 8% profit increase.", 
		"You weren't able to find that pest resistant crop as a result of your research.", 
		"Sorry, all that money spent on researching new technologies in Oil didn't produce any benefits.", 
		"You had spent so much money after self-charging electric car batteries but it was all for naught", 
		"You hired efficiency consultants to try and improve your factory's output but it hasnt worked out, the workers aren't quite liking all the changes.", 
		"The press love you and so do your customers, your profits rise 5% as a result of this press conference.", 
		"The press conference was a bit of a let down, and didn't really do anything to boost profits. In fact you lose 2% of your earning rate.", 
		"The press love you and so do your customers, your profits rise 5% as a result of this press conference.", 
		"The press love you and so do your customers, your profits rise 5% as a result of this press conference.", 
		"Your press conference has set the record straight and won you some more admirers. Your profits increase by 10%.", 
		"Your press conference has set the record straight and won you some more admirers. Your profits increase by 10%.", 
		"Your press conference has set the record straight and won you some more admirers. Your profits increase by 10%.", 
		"Bad mouthing your competitor so publicly didn't work as well as you had thought it would. You lose 10% of your earning rate", 
		"You've done it! Your competitor's top performer is now on your payroll. They are already working their magic and have increased your earning rate by 5%.", 
		"You've done it! Your competitor's top performer is now on your payroll. They are already working their magic and have increased your earning rate by 5%.", 
		"You've done it! Your competitor's top performer is now on your payroll. They are already working their magic and have increased your earning rate by 5%.", 
		"Sorry your ploy didn't work, your competitor's best employee decided your offer wasn't worth the move. This boosts your competitor and reduces your earning rate by 5%", 
		string.Empty,  
		"Your efforts to affect government in your favor have proved successful. New laws enacted allow you to improve your earning rate by 10%", 
		"Your efforts to affect government in your favor have proved successful. New laws enacted allow you to improve your earning rate by 10%", 
		"Your efforts to affect government in your favor have proved successful. New laws enacted allow you to improve your earning rate by 10%", 
		"Your lobbyist is being investigated for trying to improperly influence a government official. The official is spooked and doesn't help you out in any way.", 
		"Didn't peg you to be the Enron type. But oh well you've boosted your earning rate by 5%", 
		string.Empty,
		"You've managed to hide some of your money from the authorities. Adds 30% to your money. Be careful there might be a chance you get audited (small chance)", 
		string.Empty,
		string.Empty,
		"You like to live dangerously don't you? Well it paid off. You just raised your earning rate by 10%",
		"Your risk-taking helped you a little bit. You raised your earning rate by 5%", 
		"Your risk-taking has paid off spectacularly! They're calling you the Oracle of Wall Street! You just raised your earning rate by 20%", 
		"Your trading didn't go as planned, the markets seem to have disagreed with your bet. You didn't gain anything.", 
		"Nicely done! Your hedging has protected a good chunk of your risk. This increased your earning rate by 5%", 
		"Good move, your hedging has protected some of your risk. This increased your earning rate by 2%", 
		"Not only did you protect yourself, you made a good bet against the market. Your earnings increase by 8%", 
		"Good idea on hedging but in this case you didn't need it and it didn't help you save or increase your earnings.", 
		"You did it, their systems are down and for some reason their website leads to your newest product. This boosts your profits by 5%.", 
		"You couldn't hack in but you did manage to bring down their website for a few hours. This boosts your profits by 2%.", 
		"You're in their system and they don't even know it. You disable their whole commercial platform and this causes them to lose customers to you. This boosts your profits by 8%.", 
		"Didn't work, apparently they've got a super powerful security system.", 
		string.Empty, 
		"Your developers have come up with a new product. This boosts your profits by 10% Good Job!", 
		"The new technology is used to update some of your aging software. This boosts your profits by 5%", 
		"Smart move, the new technology is truly a game changer! This boosts your profits by 20% Good Job!", 
		"Sorry, it didn't work out as well as you hoped. You didn't gain anything from the new tech.", 
		"Not many people seem to realize that you've copied your competitor. Profits are up by 5%", 
		"Deja Vu... is what your competitor feels when they're using your product but it works for you. Your profits are boosted by 2%", 
		"Not only were you successful in doing so, your competitor even stopped selling theirs...so its like you came up with it all by yourself. Profits are up by 8%", 
		"The competitor notices the copy and sends you a cease and desist letter.", 
		string.Empty,
		"Your new organic produce is attracting new customers, you've increased your earning rate by 4%", 
		"Your new organic produce is good but hasn't had the big impact you were hoping for. Profits are only up 2%", 
		"Nice! There is a whole new set of customers buying your organic produce, you've increased your earning rate by 8%", 
		"Sorry, people aren't interesting in paying the higher prices associated for your organic produce.", 
		"Going GM allows you to produce consistent quality. Some customers truly appreciate that. Profits increase by 5%", 
		"People love the bigger produce you're able to sell for the same prices. Profits are boosted by 2%.", 
		"GM foods are produced much more cheaply. So much that profits are boosted by 8%.", 
		"Unfortunately a documentary enlightened customers about the dangers of genetically modified produce. You didn't really experience any boost in profits.", 
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"A nice bit of oil is what you find. Earning rate increases by 10%",
		"You found a very small patch of oil. You'll take what you get though. Profits increase by 5%",
		"Jackpot!! You've found a huge area full of oil. This is going to make you rich! Earning rate increases by 20%",
		"Sorry that was a bust, you found nothing.", 
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"You came up with a new sitcom that seems to be a hit! Revenue increases by 2%", 
		"Ratings are modestly higher! Not bad, this boosts revenues by 2%",
		"Your new hit reality show has done the trick. Profits increase by 4%", 
		"Really? Another cop show? This doesn't help your ad revenues one bit.",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty};

	/// <summary>
	/// Flag name cleared from PlayerPrefs when a Bad row is shown. Rows 38 and 40 name CooktheBooks
	/// and TaxEvasion, the same flags their own prerequisites check, so showing those events clears
	/// the flag that made them eligible.
	/// </summary>
	private string[] removes = new string[] { string.Empty,  
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"CooktheBooks",
		string.Empty,
		"TaxEvasion",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"BribeGovt",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty};

	// Use this for initialization
	void Start()
	{
		// Logs each table's length so that a mismatch between the parallel arrays shows in the
		// console; Update relies on GoodBad.Length for all of them.
		print ("scenarioName "+scenarioName.Length);
		print ("goodbad "+GoodBad.Length);
		print ("stext "+scenarioText.Length);
		print ("moneyeff "+scenarioMoney.Length);
		print ("rateeff "+scenarioRate.Length);
		// Builds a white tint with zero alpha, the hidden state for the event images.
		imageTint = Color.white;
		imageTint.a = 0;

		// GameObject.Find returns only active objects, so the GameManager object must be active
		// when Start runs for the later GetComponent calls to have an object to work on.
		gameManager = GameObject.Find ("GameManager");
	}

	/// <summary>
	/// Starts the cues for the free-cash offer: fires PlusBlink on the Animator of the object named
	/// Plus, shows freeCashPanel and turns its FreeBlink bool on. The panel is activated before the
	/// Text lookup because GetComponentInChildren skips inactive objects by default.
	/// </summary>
	public void ActivateAdIncentive()
	{

		// The object named Plus must be active and carry an Animator, or this lookup has nothing
		// to call SetTrigger on.
		GameObject.Find ("Plus").GetComponent<Animator> ().SetTrigger ("PlusBlink");

		freeCashPanel.SetActive (true);

		// Uses the first Text found in the panel, the panel itself included, so that object must
		// be the one holding the blinking Animator.
		freeCashPanel.GetComponentInChildren<Text> ().GetComponent<Animator> ().SetBool ("FreeBlink", true);
	}

	/// <summary>
	/// Reverses ActivateAdIncentive. It can be called while the panel is already hidden, in which
	/// case only the trigger reset runs.
	/// </summary>
	public void DeActivateAdIncentive()
	{
		// ResetTrigger clears a PlusBlink trigger that was set but not yet consumed by the
		// animator.
		GameObject.Find ("Plus").GetComponent<Animator> ().ResetTrigger ("PlusBlink");

		// On an inactive panel the Text lookup would find nothing, so the bool is turned off only
		// while the panel is active, and the panel is hidden afterwards.
		if (freeCashPanel.activeInHierarchy) {
			freeCashPanel.GetComponentInChildren<Text> ().GetComponent<Animator> ().SetBool ("FreeBlink", false);

			freeCashPanel.SetActive (false);
		}
	}


	/// <summary>
	/// Rolls for a new event on each frame the screen is free. The gate requires no active object
	/// tagged Panel, no active object named Messages, a nonzero rate and no building held in
	/// ChooseBuilding.currentBuilding. The tag and name lookups see only active objects, so hidden
	/// panels do not block the roll.
	/// </summary>
	void Update () {
		//Pop up another panel and update it with variables

		if (!GameObject.FindGameObjectWithTag ("Panel") && !GameObject.Find ("Messages") 
			&& gameManager.GetComponent<GameManager>().rate != 0 && ChooseBuilding.currentBuilding == null) {

			// Integer Random.Range excludes its upper bound, so the roll runs from 0 to 99999
			// below rate 100 and from 0 to 69999 at 100 or above. With 153 entries in GoodBad, a
			// frame hits a row with chance 153/100000 (about 0.15%, roughly once per 650 frames)
			// below rate 100, and 153/70000 (about 0.22%, roughly once per 460 frames) above it.
			// Rows whose prerequisite fails are dropped, so events actually appear less often.
			if (gameManager.GetComponent<GameManager> ().rate < 100) {
				scenarioNumber = Random.Range (0, 100000);
			} else {
				scenarioNumber = Random.Range (0, 70000);
			}

			// Only one event may be pending at a time, and rolls at or past GoodBad.Length, the
			// large majority, do nothing this frame.
			if (currentScenarioIndex == -1 && scenarioNumber < GoodBad.Length) {
				// A row with an empty prerequisite skips the check and goes to the else branch.
				if (prereqs[scenarioNumber] != string.Empty) {
					// The prerequisite is met when PlayerPrefs stores the name as its own value,
					// which ImplementScenario writes on acceptance, or when an active object with
					// exactly that name exists. An unset key returns an empty string, which never
					// equals a nonempty name. A failed check leaves the index at -1, so a later
					// frame simply rolls again.
					if (PlayerPrefs.GetString(prereqs[scenarioNumber])==prereqs[scenarioNumber] || 
						GameObject.Find(prereqs[scenarioNumber])) {
						// Copies the whole row into the statics so that the panel and
						// ImplementScenario read one consistent snapshot.
						currentScenarioIndex = scenarioNumber;

						currentScenario = scenarioName [currentScenarioIndex];
						currentScenarioText = scenarioText [currentScenarioIndex];
						// ImplementScenario reloads both effects from the tables in any case.
						currentMoneyEffect = scenarioMoney [currentScenarioIndex];
						currentRateEffect = scenarioRate [currentScenarioIndex];
						currentFollowUp = followUp [currentScenarioIndex];
						currentRemoves = removes [currentScenarioIndex];
						// Throws if prereqSprites is shorter than the chosen index, so that array
						// must grow together with the tables.
						currentScenarioSprite = prereqSprites [currentScenarioIndex];
						// Assigned only on this branch; on acceptance ImplementScenario writes
						// this name back into PlayerPrefs as a flag.
						currentPreReq = prereqs [currentScenarioIndex];
						ActivateScenarioPanel (currentScenario, currentScenarioText, currentScenarioSprite, scenarioNumber, currentFollowUp, currentRemoves); 

					}
				}else{
					// No prerequisite, so the row is taken directly. currentPreReq is not assigned
					// here and keeps the null it holds at start and after each clear, so
					// acceptance writes no prerequisite flag for these rows.
					currentScenarioIndex = scenarioNumber;

					currentScenario = scenarioName [currentScenarioIndex];
					currentScenarioText = scenarioText [currentScenarioIndex];
					currentMoneyEffect = scenarioMoney [currentScenarioIndex];
					currentRateEffect = scenarioRate [currentScenarioIndex];
					currentFollowUp = followUp [currentScenarioIndex];
					currentRemoves = removes [currentScenarioIndex];
					currentScenarioSprite = prereqSprites [currentScenarioIndex];
					ActivateScenarioPanel (currentScenario, currentScenarioText, currentScenarioSprite, scenarioNumber, currentFollowUp, currentRemoves); 

				}
			}
		}
	}

	/// <summary>
	/// Presents the pending row on scenarioPanel. It picks the visibility of scenarioImageNO and
	/// the sound from the row's GoodBad tone, clears the row's removes flag for Bad rows, and shows
	/// or hides the event image. It reads currentScenarioIndex rather than its scenarioNumber
	/// argument, so Update must set the index before calling it.
	/// </summary>
	void ActivateScenarioPanel(string scenario, string text, Sprite prereq, int scenarioNumber,string followUP, string removes)
	{
		// Opens the panel only while a row is pending.
		if (currentScenarioIndex!=-1) {
			scenarioPanel.SetActive (true);
		}

		// Bad rows need at least 50000 money. Below that amount the row is dropped and the panel
		// closed again, before any flag is cleared, sound played or prompt written.
		if (GoodBad [currentScenarioIndex] == "Bad") {
			if(gameManager.GetComponent<GameManager>().money<50000)
			{
				scenarioPanel.SetActive (false);
				ResetScenario ();
				return;
			}

			// The removes argument can be null or empty; only a named flag is overwritten. This
			// happens when the event is shown, before any answer, so declining later does not
			// restore the flag.
			if(removes!=null && removes!=string.Empty)
			{
				// For row 38 this targets CooktheBooks, the flag its own prerequisite check relied
				// on.
				PlayerPrefs.SetString (removes, null);
			}

			// Bad rows hide scenarioImageNO and play the BailoutsLogo sound. That object must be
			// active, or GameObject.Find has nothing to return.
			scenarioImageNO.gameObject.SetActive (false);
			GameObject.Find ("BailoutsLogo").GetComponent<AudioSource> ().Play ();
		} else {

			// Good rows show scenarioImageNO and play the RateLogo sound instead.
			scenarioImageNO.gameObject.SetActive (true);
			GameObject.Find ("RateLogo").GetComponent<AudioSource> ().Play ();


		}

		// Writes the prompt into the first Text found under the panel, so the panel's Text
		// children must keep that order.
		scenarioPanel.GetComponentInChildren<Text> ().text = text;

		// With a sprite, the image is given the sprite and raised alpha so it shows.
		if (prereq != null) {
			GameObject.Find ("ScenarioImage").GetComponent<Image> ().sprite = prereq;
			imageTint.a = 255;
			GameObject.Find ("ScenarioImage").GetComponent<Image> ().color = imageTint;
		} else {
			// Without a sprite, the null sprite is still assigned and alpha 0 makes the image
			// invisible rather than a blank box.
			GameObject.Find ("ScenarioImage").GetComponent<Image> ().sprite = prereq;
			imageTint.a = 0;
			GameObject.Find ("ScenarioImage").GetComponent<Image> ().color = imageTint;
		}


	}


	/// <summary>
	/// Applies the pending row in one pass. It records the prerequisite flag, shows or hides the
	/// follow-up, fires money and rate animations and sounds, changes money and rate, posts a
	/// summary message and clears the pending state. currentScenarioIndex must be a valid row here,
	/// since at -1 the table lookups throw.
	/// </summary>
	public void ImplementScenario()
	{
		// Logs the index being applied, which matches the row copied by Update unless another
		// script changed the static in between.
		print ("Current Index at implement: " + currentScenarioIndex);
		// Reloads both effects from the tables rather than trusting the statics, so the applied
		// values always belong to the row at currentScenarioIndex.
		currentMoneyEffect = scenarioMoney [currentScenarioIndex];
		currentRateEffect = scenarioRate [currentScenarioIndex];

		// The prerequisite is stored under its own name, which is exactly what Update's
		// PlayerPrefs check compares against. Because PlayerPrefs persists between sessions, the
		// requirement stays met later even without the scene object. Rows with no prerequisite
		// leave this null and skip it. The event itself is stored the same way, so that events
		// whose prerequisite is this one, such as SECAudit after CooktheBooks, can follow.
		if (currentPreReq != null && currentPreReq != string.Empty) {
			PlayerPrefs.SetString (currentPreReq, currentPreReq);

		}
		PlayerPrefs.SetString (currentScenario, currentScenario);
		// The follow-up text decides whether the panel appears, and FollowUpImage gets the same
		// sprite-and-alpha treatment as the scenario image.
		if (currentFollowUp != string.Empty) {
			followUpPanel.SetActive (true);
			// Goes into the first Text under followUpPanel, as on the scenario panel.
			followUpPanel.GetComponentInChildren<Text> ().text = currentFollowUp;


			// The same sprite shown with the prompt is reused here, either visible or hidden
			// through alpha.
			if (currentScenarioSprite != null) {
				GameObject.Find ("FollowUpImage").GetComponent<Image> ().sprite = currentScenarioSprite;
				imageTint.a = 255;
				GameObject.Find ("FollowUpImage").GetComponent<Image> ().color = imageTint;
			} else {
				GameObject.Find ("FollowUpImage").GetComponent<Image> ().sprite = currentScenarioSprite;
				imageTint.a = 0;
				GameObject.Find ("FollowUpImage").GetComponent<Image> ().color = imageTint;
			}
		} else {
			// With no follow-up text the panel is hidden, so a follow-up left open from an earlier
			// event does not stay on screen.
			followUpPanel.SetActive (false);
		}
		//implement the scenario by accessing the multiplying effects and displaying a followUp
		if (gameManager.GetComponent<GameManager> ().money * currentMoneyEffect > 0) {
			// The sign of money times effect chooses the cue. A positive product means money will
			// fall (a cost) and fires Blink on MoneyText, while a negative product means a gain
			// and fires goodBlink. Zero money or a zero effect fires neither.
			anim = GameObject.Find ("MoneyText").GetComponent<Animator> ();
			anim.SetTrigger ("Blink");
		} else if (gameManager.GetComponent<GameManager> ().money * currentMoneyEffect < 0) {
			anim = GameObject.Find ("MoneyText").GetComponent<Animator> ();
			anim.SetTrigger ("goodBlink");
		}

		// A negative product means the rate will fall, so RateText blinks. The BailoutsLogo sound
		// plays only when a follow-up is shown, since Bad rows without one already played it in
		// ActivateScenarioPanel.
		if (gameManager.GetComponent<GameManager> ().rate * currentRateEffect < 0) {
			anim = GameObject.Find ("RateText").GetComponent<Animator> ();
			anim.SetTrigger ("Blink");
			if (currentFollowUp != string.Empty) {
				GameObject.Find ("BailoutsLogo").GetComponent<AudioSource> ().Play ();
			}
		} else if (gameManager.GetComponent<GameManager> ().rate * currentRateEffect > 0) {
			// A rising rate fires goodBlink on RateText and always plays the MultiplayerLogo
			// sound, with or without a follow-up.
			anim = GameObject.Find ("RateText").GetComponent<Animator> ();
			anim.SetTrigger ("goodBlink");
			GameObject.Find ("MultiplayerLogo").GetComponent<AudioSource> ().Play ();
		}

		// The changes are taken before the updates, for the message below. Each line reads only its
		// own field, so the order of the two updates does not matter. For example, money 100000
		// with effect 0.20 becomes 80000, and rate 400 with effect -0.05 becomes 380.
		double moneyChange = -(gameManager.GetComponent<GameManager> ().money * currentMoneyEffect);
		float rateChange = gameManager.GetComponent<GameManager> ().rate * currentRateEffect;
		gameManager.GetComponent<GameManager> ().money -= (gameManager.GetComponent<GameManager> ().money * currentMoneyEffect);
		// With rate 0 the product is zero and the rate never changes, which matches Update's
		// refusal to roll while the rate is 0.
		gameManager.GetComponent<GameManager> ().rate +=( gameManager.GetComponent<GameManager> ().rate * currentRateEffect);

		// The "n2" format gives two decimals with group separators. The trailing 10 is passed
		// through to ActivateMessageBox unchanged.
		gameManager.GetComponent<GameManager> ().ActivateMessageBox ("Your money changed by : " + moneyChange.ToString ("n2") +
			" and your rate changed by :" + rateChange.ToString ("n2"), 10);

        //reset values
        currentScenario = string.Empty;
		// Clears the pending snapshot, and the -1 at the end lets Update roll again on the next
		// free frame. currentScenarioSprite is not cleared; it is overwritten on the next pick.
		currentScenarioText = string.Empty;
		currentMoneyEffect = 0;
		currentRateEffect = 0;
		currentRemoves = string.Empty;
		currentFollowUp = string.Empty;
		// Null rather than empty, the state that no-prerequisite rows inherit on their next pick.
		currentPreReq = null;
		currentScenarioIndex = -1;
	}

	/// <summary>
	/// Drops the pending row without applying it, leaving money, rate and PlayerPrefs untouched,
	/// although a removes flag cleared when a Bad row was shown stays cleared. It clears the same
	/// statics as the end of ImplementScenario, so the two lists have to be kept in step.
	/// </summary>
	public void ResetScenario()
	{
		currentScenario = string.Empty;
		currentScenarioText = string.Empty;
		currentMoneyEffect = 0;
		currentRateEffect = 0;
		currentRemoves = string.Empty;
		currentFollowUp = string.Empty;
		currentPreReq = null;
		// Setting -1 reopens Update's roll on the next free frame.
		currentScenarioIndex = -1;
	}

}
