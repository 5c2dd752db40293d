// Stand-in for the game's web server and its *.php pages: an in-memory table of players, a row
// each, on the framework's own web server. Start it bound to this machine:
//   dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:5080
// and point the game at it with http_proxy=http://127.0.0.1:5080.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
WebApplication app = builder.Build();
ILogger log = app.Logger;
Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();
string[] textColumns = { "Message", "Referred", "RegId", "Provider" };
Dictionary<string, string> setters = new Dictionary<string, string> {
	{ "addMoney", "Money" }, { "addRate", "Rate" }, { "addNetWorth", "NetWorth" }, { "addBailouts", "Bailouts" },
	{ "addNumberofItems", "NumberofItems" }, { "addAdClicks", "Adclicks" }, { "addOnline", "Online" }, { "addLevel", "Level" }
};

string Now()
{
	return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
}

// Unset numbers read "0", unset text "".
string Read(Dictionary<string, string> row, string column)
{
	string value;
	if (row != null && row.TryGetValue(column, out value)) {
		return value;
	}
	return textColumns.Contains(column) || column.StartsWith("Ground") ? "" : "0";
}

string Answer(string page, IQueryCollection q)
{
	string name = q["name"];
	Dictionary<string, string> row;
	players.TryGetValue(name ?? "", out row);
	if (setters.ContainsKey(page)) {
		if (row != null) {
			row[setters[page]] = q["value"];
		}
		return "1";
	}
	switch (page) {
	case "checkUser":
		return row != null ? "1" : "0";
	case "addUser":
		if (row != null) {
			return "0";
		}
		players[name] = new Dictionary<string, string> { { "Money", "250000" } };
		return "111";
	case "displayValues":
		return Read(row, q["value"]);
	case "getItem":
		return Read(row, q["column"]);
	case "getTimeDiff":
		string last = Read(row, "Last");
		return last == "0" ? "0" : (long.Parse(Now()) - long.Parse(last)).ToString(CultureInfo.InvariantCulture);
	case "fillMap":
		int highest = -1;
		for (int i = 0; row != null && i < 1000; i++) {
			if (Read(row, "Ground" + i) != "") {
				highest = i;
			}
		}
		return string.Join(" ", Enumerable.Range(0, highest + 1).Select(i => Read(row, "Ground" + i)));
	case "getTarget":
		double worth = double.Parse(q["networth"], CultureInfo.InvariantCulture);
		string target = players.Keys.Where(p => p != q["value"])
			.OrderBy(p => Math.Abs(double.Parse(Read(players[p], "NetWorth"), CultureInfo.InvariantCulture) - worth))
			.ThenBy(p => p, StringComparer.Ordinal).FirstOrDefault();
		return target ?? "NOUSER";
	}
	string[] rowPages = { "addLast", "addVisited", "addItem", "addToMap", "addMessage", "addMessageBlank", "addReferredBlank", "mailFriend", "addRegId" };
	if (row == null && rowPages.Contains(page)) {
		return "0";
	}
	switch (page) {
	case "addLast":
		row["Last"] = Now();
		return "1";
	case "addVisited":
		row["Visited"] = Now();
		return "1";
	case "addItem":
	case "addToMap":
		row[q["column"]] = q["value"];
		return "1";
	case "addMessage":
	case "addMessageBlank":
		row["Message"] = q["message"];
		return "1";
	case "setReferrer":
		Dictionary<string, string> referrer;
		if (players.TryGetValue(q["referrer"].ToString(), out referrer) && row != null) {
			referrer["Referred"] = name;
		}
		return "1";
	case "addReferredBlank":
		row["Referred"] = "";
		return "1";
	case "mailFriend":
		log.LogInformation("No mail goes out here: {name} invites {email}", name, q["em"].ToString());
		return "1";
	case "addRegId":
		row["RegId"] = q["value"];
		row["Provider"] = q["provider"];
		return "1";
	}
	return null;
}

app.MapGet("/{page}.php", (string page, HttpRequest request) => {
	string answer;
	lock (players) {
		answer = Answer(page, request.Query);
		log.LogInformation("{page}{query} -> {answer}", page, request.QueryString, answer ?? "404");
	}
	return answer == null ? Results.NotFound() : Results.Text(answer);
});

app.Run();
