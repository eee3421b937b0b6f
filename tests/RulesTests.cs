/*
 * Unit tests for rules that run without a loaded scene. They cover reading promotion XML into
 * PushCampaign, CrossLink and Banner objects, the show limits of push campaigns kept in
 * PlayerPrefs, the settings and briefing a world map marker writes to CrossLevelControl, and the
 * fallback of localized strings. FreshPrefs gives each PlayerPrefs-based test an empty store, and
 * Mission builds a GenericMissionControl with just the objects SendMissionData writes to.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Crosspromo;
using UnityEngine;
using Xunit;
using Type = GenericMissionControl.MissionType;

/// <summary>Rules of the first commit's code: the XML parsers, the push campaign limits, the mission data and the localization.</summary>
public class RulesTests
{
	static XmlDocument Xml(string root, string item, string fields)
	{
		XmlDocument d = new XmlDocument();
		// Wraps the given field elements in one item element under the root.
		d.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><" + root + "><" + item + ">" + fields + "</" + item + "></" + root + ">");
		return d;
	}

	static void FreshPrefs()
	{
		// Silences the engine output so tests don't print.
		Engine.Output = s => { };
		string file = Path.GetTempFileName();
		// GetTempFileName creates the file, and deleting it leaves PlayerPrefs a fresh path with
		// nothing stored.
		File.Delete(file);
		PlayerPrefs.path = file;
	}

	[Fact]
	public void ParsersReadEveryFieldOfAGoodDocument()
	{
		PushCampaign p = XMLParser.ParsePushCampaignXML(Xml("PushCampaigns", "PushCampaign",
			"<Id>7</Id><AppName>A</AppName><PromoText>P</PromoText><ButtonText>B</ButtonText><ButtonURL>U</ButtonURL><ImageURL>I</ImageURL><ShowCount>3</ShowCount>")).Single();
		// ShowCount is parsed to an int, and every other field stays a string.
		Assert.Equal(new object[] { "7", "A", "P", "B", "U", "I", 3 }, new object[] { p.PushCampaignId, p.AppName, p.PromoText, p.ButtonText, p.ButtonURL, p.ImageURL, p.ShowCount });

		CrossLink c = XMLParser.ParseCrossLinksXML(Xml("CrossLinks", "CrossLink",
			"<AppName>A</AppName><BundleName>N</BundleName><PromoText>P</PromoText><ButtonText>B</ButtonText><ButtonURL>U</ButtonURL><ImageURL>I</ImageURL>")).Single();
		Assert.Equal(new[] { "A", "N", "P", "B", "U", "I" }, new[] { c.AppName, c.BundleName, c.PromoText, c.ButtonText, c.ButtonURL, c.ImageURL });

		Banner b = XMLParser.ParseBannerXML(Xml("Banners", "Banner", "<ButtonURL>U</ButtonURL><ImageURL>I</ImageURL><BundleName>N</BundleName>"));
		Assert.Equal(new[] { "U", "I", "N" }, new[] { b.ButtonURL, b.ImageURL, b.BundleName });
	}

	/// <summary>The parsers catch only XmlException, so a missing element escapes as a NullReferenceException.</summary>
	[Fact]
	public void ParsersThrowOnAnItemMissingAnElement()
	{
		Assert.Throws<NullReferenceException>(() => XMLParser.ParsePushCampaignXML(Xml("PushCampaigns", "PushCampaign",
			"<Id>7</Id><AppName>A</AppName><PromoText>P</PromoText><ButtonText>B</ButtonText><ButtonURL>U</ButtonURL><ImageURL>I</ImageURL>")));
		Assert.Throws<NullReferenceException>(() => XMLParser.ParseCrossLinksXML(Xml("CrossLinks", "CrossLink",
			"<AppName>A</AppName><BundleName>N</BundleName><ButtonText>B</ButtonText><ButtonURL>U</ButtonURL><ImageURL>I</ImageURL>")));
		Assert.Throws<NullReferenceException>(() => XMLParser.ParseBannerXML(Xml("Banners", "Banner", "<ButtonURL>U</ButtonURL><BundleName>N</BundleName>")));
	}

	/// <summary>Limit 3: a stored count of 3 refuses; a show less than two whole days ago refuses; a pass stores count + 1 and the time.</summary>
	[Theory]
	[InlineData(3, -1, false)]
	[InlineData(2, -1, true)]
	[InlineData(0, 1.9, false)]
	[InlineData(0, 2.1, true)]
	public void PushCampaignShowsWithinItsCountEveryTwoDays(int count, double daysAgo, bool shown)
	{
		FreshPrefs();
		PlayerPrefs.SetInt("Count7", count);
		// A negative daysAgo stores no show time, and an empty string is what the failing case
		// expects back.
		string time = daysAgo < 0 ? "" : DateTime.Now.AddDays(-daysAgo).ToString();
		if (daysAgo >= 0) PlayerPrefs.SetString("ShowTime7", time);
		PushCampaign p = new PushCampaign { PushCampaignId = "7", AppName = "A", ShowCount = 3 };

		// The counter and time are keyed by the campaign id, here "Count7" and "ShowTime7".
		Assert.Equal(shown, p.isPossibleToShow());
		Assert.Equal(shown ? count + 1 : count, PlayerPrefs.GetInt("Count7"));
		// A pass stores the current time, so it must parse to within 5 s of now.
		if (shown) Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("ShowTime7"))).TotalSeconds, 0, 5);
		else Assert.Equal(time, PlayerPrefs.GetString("ShowTime7"));
	}

	static GenericMissionControl Mission(Type type, int savedRank, float y = 0)
	{
		FreshPrefs();
		PlayerPrefs.SetInt("playerRank", savedRank);
		// Only the objects SendMissionData writes to are created: a CrossLevelControl holder and a
		// GUIText for the name.
		GenericMissionControl m = new GameObject("GenericWorldMission").AddComponent<GenericMissionControl>();
		m.crossLevelControl = new GameObject("CrossLevelControl");
		m.crossLevelControl.AddComponent<CrossLevelControl>();
		m.missionNameText = new GameObject("MissionName");
		m.missionNameText.AddComponent<GUIText>();
		m.missionType = type;
		// The marker's height is what MarkerHeightPicksEnvironmentAndBriefingLines varies.
		m.transform.position = new Vector3(0, y, 0);
		return m;
	}

	/// <summary>Combat reads the marker's rank, convoy, protect and pirate the saved one; an unmatched rank keeps the default 1.</summary>
	[Theory]
	[InlineData(Type.combat, 5, 12, 15, "Combat")]
	[InlineData(Type.sniper, 7, 1, 1, "Sniper")]
	[InlineData(Type.convoy, 2, 1, 10000, "Convoy")]
	[InlineData(Type.convoy, 3, 2, 10000, "Convoy")]
	[InlineData(Type.convoy, 5, 3, 10000, "Convoy")]
	[InlineData(Type.convoy, 7, 4, 10000, "Convoy")]
	[InlineData(Type.protect, 3, 1, 10000, "Protect")]
	[InlineData(Type.protect, 4, 4, 10000, "Protect")]
	[InlineData(Type.protect, 5, 5, 10000, "Protect")]
	[InlineData(Type.protect, 6, 6, 10000, "Protect")]
	[InlineData(Type.protect, 7, 7, 10000, "Protect")]
	[InlineData(Type.pirate, 4, 1, 10000, "Pirates")]
	[InlineData(Type.pirate, 5, 4, 10000, "Pirates")]
	[InlineData(Type.pirate, 6, 5, 10000, "Pirates")]
	[InlineData(Type.pirate, 7, 6, 10000, "Pirates")]
	public void MissionTargetsTorpedoesAndBriefing(Type type, int rank, int ships, int torpedoes, string name)
	{
		// For combat the saved rank is 1 and the marker field carries the rank. For the others the
		// marker field is 1 and the saved rank carries it.
		GenericMissionControl m = Mission(type, type == Type.combat ? 1 : rank);
		m.playerRank = type == Type.combat ? rank : 1;
		m.SendMissionData();
		// A second call must not duplicate the briefing, which the LastIndexOf check confirms.
		m.SendMissionData();
		CrossLevelControl c = m.crossLevelControl.GetComponent<CrossLevelControl>();

		Assert.Equal((int)type, (int)c.missionType);
		Assert.Equal(ships, c.shipsToDestroy);
		Assert.Equal(torpedoes, c.torpedaAmmount);
		Assert.StartsWith("Mission briefing\n\nMission type: " + name + "\n\n", c.missionDescription);
		// 10000 torpedoes is printed as "unlimited".
		Assert.Contains("\nShips to sink: " + ships + "\nTorpedoes: " + (torpedoes == 10000 ? "unlimited" : torpedoes.ToString()) + "\n\n", c.missionDescription);
		Assert.Equal(0, c.missionDescription.LastIndexOf("Mission briefing"));
	}

	[Theory]
	[InlineData(2, false, false)]
	[InlineData(3, true, false)]
	[InlineData(5, true, false)]
	[InlineData(6, true, true)]
	public void RankUnlocksLightAndHeavyShips(int rank, bool light, bool heavy)
	{
		GenericMissionControl m = Mission(Type.combat, 1);
		m.playerRank = rank;
		m.SendMissionData();
		CrossLevelControl c = m.crossLevelControl.GetComponent<CrossLevelControl>();
		// Medium ships are always allowed, light from rank 3 and heavy from rank 6.
		Assert.Equal(new[] { light, true, heavy }, new[] { c.allowLight, c.allowMedium, c.allowHeavy });
	}

	/// <summary>Markers at y >= 0.6 or y <= -0.55 are environment 1 with icebergs as set; between them environment 0 without icebergs.</summary>
	[Theory]
	[InlineData(0.6f, true, true, false, 1, true)]
	[InlineData(-0.55f, true, false, true, 1, true)]
	[InlineData(0.7f, false, false, false, 1, false)]
	[InlineData(0.59f, true, true, true, 0, false)]
	[InlineData(-0.54f, true, false, false, 0, false)]
	public void MarkerHeightPicksEnvironmentAndBriefingLines(float y, bool icebergsSet, bool night, bool mines, int environment, bool icebergs)
	{
		// Sniper is used so that the rank plays no part and only the height matters.
		GenericMissionControl m = Mission(Type.sniper, 1, y);
		m.hasIcebergs = icebergsSet;
		m.isNight = night;
		m.hasMines = mines;
		m.SendMissionData();
		CrossLevelControl c = m.crossLevelControl.GetComponent<CrossLevelControl>();

		Assert.Equal(environment, c.environment);
		Assert.Equal(new[] { icebergs, night, mines }, new[] { c.hasIcebergs, c.isNight, c.hasMines });
		// The briefing ends with the time of day, then the mine and iceberg warnings only when
		// set.
		Assert.EndsWith("\n\n" + (night ? "Time: night\n" : "Time: day\n") + (mines ? "Warning: mines in the area\n" : "")
			+ (icebergs ? "Warning: icebergs in the area\n" : ""), c.missionDescription);
	}

	[Fact]
	public void LocalizationFallsBackToEnglishAndToTheKey()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			// In this environment the system language follows the UI culture.
			Assert.Equal(SystemLanguage.German, Application.systemLanguage);
			// The German lookup falls back to the English text, and an unknown key comes back
			// unchanged.
			Assert.Equal("Time: day", Syladex.Localization.GetString("briefingGameFrameDay"));
			Assert.Equal("noSuchKey", Syladex.Localization.GetString("noSuchKey"));
		}
		finally { CultureInfo.CurrentUICulture = culture; }
	}
}
