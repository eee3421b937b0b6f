/*
 * Runs the cross-promotion module against an HTTP server started on a free loopback port over the
 * test data folder; the server's callback adds each report line it gets to received. xUnit builds
 * a new instance, and so a new server, for every test, and Dispose closes it. Each test starts the
 * game through Game, drives it with commands, then checks the scene by object names, texts and
 * sprites, the lines the game printed, and the report lines in the order the server took them.
 * Report builds those expected lines in full, so a missing or reordered field fails the
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Crosspromo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The cross-promotion against the local server replacement, started for each test on a free port.</summary>
public class CrosspromoTests : IDisposable
{
	/// <summary>
	/// Written by the server callback and read by the tests, so both sides lock the list; Received
	/// hands out a copy, so lines added later can't change what a test is checking.
	/// </summary>
	readonly List<string> received = new List<string>();
	readonly HttpListener server;
	readonly string url;

	public CrosspromoTests()
	{
		// The data folder must sit beside the test assembly; the assertion fails the test here,
		// before any server starts, when crosslinks.xml or the banner icon is missing.
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		Assert.True(File.Exists(Path.Combine(data, "crosslinks.xml")) && File.Exists(Path.Combine(data, "icons", "banner.png")));
		// Binding port 0 lets the system choose a free port; the listener is stopped straight away
		// so the server can bind that same port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		url = "http://127.0.0.1:" + port + "/";
		server = CrosspromoServer.Server.Start(port, data, s => { lock (received) received.Add(s); });
	}

	public void Dispose() { server.Close(); }

	List<string> Received() { lock (received) return received.ToList(); }

	/// <summary>
	/// rest must begin with a space. Report("PushShow", " PushCampaignId=101") gives "report
	/// PushShow platform=Android language=" + Main.systemLanguage + " BundleName=com.example.game
	/// PushCampaignId=101".
	/// </summary>
	static string Report(string type, string rest = "")
	{
		return "report " + type + " platform=Android language=" + Main.systemLanguage + " BundleName=com.example.game" + rest;
	}

	/// <summary>
	/// An object counts as shown when Game.Find finds it by name.
	/// </summary>
	static bool Active(string name) { return Game.Find(name) != null; }
	static string UIText(string name) { return Game.Find(name).GetComponent<Text>().text; }
	static string Sprite(GameObject g) { return g.GetComponent<Image>().sprite.name; }

	[Fact]
	public void MenuSetsUpAndReportsTheStart()
	{
		Game.ToMainMenu(url);
		Assert.Equal(Platform.Android, Main.platform);
		Assert.Equal("com.example.game", Main.bundleId);
		Assert.True(Main.enabled && Main.twitterButton && Main.facebookButton);
		Assert.Equal(new[] { "https://twitter.com/examplestudio", "https://www.facebook.com/examplestudio" }, new[] { Main.twitterLink, Main.facebookLink });
		// Only lines starting with "report App" are compared, so the push report sent on the same
		// start doesn't count; this first launch, with no referral, sends AppStart alone.
		Assert.Equal(new[] { Report("AppStart") }, Received().Where(r => r.StartsWith("report App")));

		// Clearing drops the first launch's reports; the new Start makes fresh preferences, and
		// with a referral it reports AppStart and then AppInstall carrying the referral as
		// RefLink.
		lock (received) received.Clear();
		Game.Start(url, referral: "utm_source=newsletter");
		Game.Do("wait 4");
		Assert.Equal(new[] { Report("AppStart"), Report("AppInstall", " RefLink=utm_source=newsletter") }, Received().Where(r => r.StartsWith("report App")));
	}

	[Fact]
	public void PushCampaignShowsOncePerLaunch()
	{
		Game.ToMainMenu(url);
		Assert.Equal(new[] { "Word Kite", "New letters to fly this week!", "Try it" }, new[] { UIText("PushAppName"), UIText("PushPromoText"), UIText("PushButtonText") });
		Assert.Equal("wordkite.png", Sprite(Game.Find("PushIcon")));
		Assert.Contains(Report("PushShow", " PushCampaignId=101"), Received());
		Game.Do("show");
		// The show command prints a line per object; these two pin the positions of the push
		// button and its close button.
		Assert.Contains("PushButton [PushButton] at (640.0, 210.0, 0.0)", Game.Output);
		Assert.Contains("PushClose [PushClose] at (940.0, 560.0, 0.0)", Game.Output);

		Game.Do("click PushButton");
		Assert.Contains("open url: market://details?id=com.example.wordkite", Game.Output);
		Assert.Contains(Report("PushTransition", " PushCampaignId=101"), Received());
		Assert.False(Active("PushPanel"));

		// Reloading the menu within the same launch must not bring the panel back: only Game.Start
		// resets Main.ShowedInThisLaunch here, and exactly one PushShow report is expected over
		// both loads.
		Application.LoadLevel("MainMenu");
		Game.Do("wait 1");
		Assert.Equal("scene: MainMenu", Game.Output.Last(l => l.StartsWith("scene: ")));
		Assert.False(Active("PushPanel"));
		Assert.Single(Received(), r => r.StartsWith("report PushShow"));
	}

	[Fact]
	public void ClosedPushPanelFliesIntoTheSpinningCoin()
	{
		Game.ToMainMenu(url);
		Coin coin = Main.SyladexCoin;
		Animator animator = coin.GetComponent<Animator>();
		// A pair is added only when the state or the animator speed changes, so seen lists each
		// distinct step; 60 frames of 0.02 s cover 1.2 s.
		var seen = new List<Tuple<Coin.CoinState, float>> { Tuple.Create(coin.CurrentState, animator.speed) };
		Game.Do("click PushClose");
		for (int frame = 0; frame < 60; frame++)
		{
			Game.Do("wait 0.02");
			if (!seen.Last().Equals(Tuple.Create(coin.CurrentState, animator.speed))) seen.Add(Tuple.Create(coin.CurrentState, animator.speed));
		}
		Assert.False(Active("PushPanel"));
		// Closing the panel runs a quick turn, then a turn down whose speed falls step by step
		// from 5 to 2, then the coin is back to idle at speed 1.
		Assert.Equal(new[] { "Idle 1", "QuickTurn 1", "TurnDown 5", "TurnDown 4", "TurnDown 3", "TurnDown 2", "Idle 1" }, seen.Select(s => s.Item1 + " " + s.Item2));
	}

	[Fact]
	public void CoinOpensTheCrossLinks()
	{
		Game.ToMainMenu(url);
		Game.Do("click SyladexCoin");
		Assert.True(Active("CrossLinksHorizontal") && Active("LoadingAnimation") && !Active("CrossLinksVertical") && !Active("NoConnection"));
		Game.Do("wait 1");
		Assert.False(Active("LoadingAnimation"));
		List<GameObject> apps = Engine.Objects.Where(g => g.name == "AppPanel(Clone)").ToList();
		Assert.Equal(new[] { "Star Garden|Grow flowers that shine at night.|stargarden.png", "Tiny Train|Build rails across a toy town.|tinytrain.png", "Word Kite|Fly a kite made of letters.|wordkite.png" },
			apps.Select(a => a.transform.FindChild("AppName").GetComponent<Text>().text + "|" + a.transform.FindChild("AppPromoText").GetComponent<Text>().text + "|" + Sprite(a.transform.FindChild("AppIcon").gameObject)));
		// The first two panels land in SideAppsTable and the third stays in AppsContainer.
		Assert.Equal(new[] { "SideAppsTable", "SideAppsTable", "AppsContainer" }, apps.Select(a => a.transform.parent.name));
		Assert.Equal("banner.png", Sprite(Game.Find("Banner")));
		Game.Do("show");
		Assert.Equal(3, Game.Output.Count(l => l.StartsWith("AppPanel(Clone) [AppPanel]")));

		// Clicking AppPanel(Clone) hits the Star Garden panel and the banner leads to Tiny Train;
		// each click sends its own transition report, in click order.
		Game.Do("click AppPanel(Clone)", "click Banner");
		Assert.Equal(new[] { "open url: market://details?id=com.example.stargarden", "open url: market://details?id=com.example.tinytrain" }, Game.Output.Where(l => l.StartsWith("open url")));
		Assert.Equal(new[] { Report("CrosspromoTransition", " TargetBundleName=com.example.stargarden"), Report("BannerTransition", " TargetBundleName=com.example.tinytrain") },
			Received().Where(r => r.Contains("Transition")));

		// Each round reopens the panel, waits for the load and presses one button; Output is
		// cleared first so only that button's link counts. Every button closes the panel, and only
		// the two social buttons open a link.
		foreach (string button in new[] { "TwitterButton", "FacebookButton", "CloseButton" })
		{
			Game.Output.Clear();
			Game.Do("click SyladexCoin", "wait 1", "click " + button);
			Assert.False(Active("CrossLinksHorizontal"));
			Assert.Equal(button == "TwitterButton" ? new[] { "open url: " + Main.twitterLink } : button == "FacebookButton" ? new[] { "open url: " + Main.facebookLink } : new string[0],
				Game.Output.Where(l => l.StartsWith("open url")));
		}
	}

	[Fact]
	public void TallScreenOpensTheVerticalPanelAndNoServerShowsNoConnection()
	{
		// A portrait screen of 720 by 1280 opens the vertical panel, whose AppsContainer holds all
		// three apps.
		Game.Start(url, width: 720, height: 1280);
		Game.Do("wait 4", "click SyladexCoin", "wait 1");
		Assert.True(Active("CrossLinksVertical") && !Active("CrossLinksHorizontal"));
		Assert.Equal(3, Game.Find("CrossLinksVertical").transform.FindChild("AppsContainer").childCount);

		// ToMainMenu without a server argument uses port 9, so the download fails and NoConnection
		// shows with no loading animation and no app panels.
		Game.ToMainMenu();
		Game.Do("click SyladexCoin", "wait 1");
		Assert.True(Active("NoConnection") && !Active("LoadingAnimation") && !Active("AppPanel(Clone)"));
	}

	[Theory]
	[InlineData(1280, 720, 1920, 1080)]
	[InlineData(720, 1280, 1080, 1920)]
	public void CanvasScalesFromTheScreenOrientation(int width, int height, float x, float y)
	{
		Game.Start(width: width, height: height);
		Game.Do("wait 4");
		Assert.Equal(new Vector2(x, y), Game.Find("CrosspromoH").GetComponent<CanvasScaler>().referenceResolution);
	}

	[Fact]
	public void DownloadAndReportUrls()
	{
		// Main's fields are set by hand without starting the game, so the URL builders and Reports
		// go straight to this test's server.
		Main.ServerURL = url;
		Main.platform = Platform.Android;
		Main.bundleId = "com.example.game";
		Main.debugOn = false;
		// Each download URL is the server URL, a page name and this same query, with language
		// taken from Application.systemLanguage.
		string query = "?language=" + Application.systemLanguage + "&platform=Android&bundlename=com.example.game";
		GameObject g = new GameObject("Downloaders");
		Assert.Equal(url + "CrossPromotionXMLOut.php" + query, g.AddComponent<CrossLinksXMLDownloader>().GenerateCrossPromotionXMLDownloadURl());
		Assert.Equal(url + "BannerXMLOut.php" + query, BannerXMLDownloader.GenerateBannerXMLDownloadURl());
		Assert.Equal(url + "PushCampaignXMLOut.php" + query, g.AddComponent<PushCampaignsXMLDownloader>().GeneratePushCampaignXMLDownloadURl());

		// With no answers the referral lookup finds nothing, so the first ReportApplicationStarted
		// sends only AppStart; once GetReferralLink answers "ref link", the second sends AppStart
		// and then AppInstall. All seven lines are expected in call order.
		AndroidJavaClass.answers.Clear();
		Reports.ReportPushMessageShowed("7");
		Reports.ReportPushMessageTransition("8");
		Reports.ReportCrossLinkTransition("com.a");
		Reports.ReportBannerTransition("com.b");
		Reports.ReportApplicationStarted();
		AndroidJavaClass.answers["com.selretor.refreceiver.Refreceiver.GetReferralLink"] = "ref link";
		Reports.ReportApplicationStarted();
		Assert.Equal(new[] { Report("PushShow", " PushCampaignId=7"), Report("PushTransition", " PushCampaignId=8"),
			Report("CrosspromoTransition", " TargetBundleName=com.a"), Report("BannerTransition", " TargetBundleName=com.b"),
			Report("AppStart"), Report("AppStart"), Report("AppInstall", " RefLink=ref link") }, Received());
	}

	[Fact]
	public void ButtonsBarHidesTheButtonsTurnedOff()
	{
		Game.ToMainMenu();
		// The buttons bar reads Main.twitterButton and Main.facebookButton each time the panel
		// opens, so flipping them between openings hides a different button.
		Main.twitterButton = false;
		Game.Do("click SyladexCoin", "wait 1");
		Assert.True(!Active("TwitterButton") && Active("FacebookButton"));

		Main.twitterButton = true;
		Main.facebookButton = false;
		Game.Do("click CloseButton", "click SyladexCoin");
		Assert.True(Active("TwitterButton") && !Active("FacebookButton"));
	}

	[Theory]
	[InlineData(1, 1, 0)]
	[InlineData(2, 0, 2)]
	public void LayoutHackMovesTwoAppsOnlyWhenThereAreTwo(int apps, int left, int moved)
	{
		HorizontalLayoutHack hack = new GameObject("CrossLinksHorizontal").AddComponent<HorizontalLayoutHack>();
		hack.CommonAppsTable = new GameObject("AppsContainer");
		hack.SideAppsTable = new GameObject("SideAppsTable");
		// Each panel is appended to CommonAppsTable's children, keeping its world position.
		for (int i = 0; i < apps; i++) new GameObject("AppPanel(Clone)").transform.SetParent(hack.CommonAppsTable.transform);
		hack.MoveTwoAppsToSideTable();
		Assert.Equal(new[] { left, moved }, new[] { hack.CommonAppsTable.transform.childCount, hack.SideAppsTable.transform.childCount });
	}
}
