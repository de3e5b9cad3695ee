/*
 * Opens the additive Garage level from the menu and checks its bike carousel, cash purchases,
 * fallback of an unowned active bike, the survival and story rides, the story map and the helmet
 * button. Open starts a game and taps one of three entry points: GarageButton, SurvivalArrow or
 * StoryArrow. Tests that need saved prefs create the Play first, set PlayerPrefs, and then pass it
 * to Open. Screen actions are fixed pixel positions (TapBuy, SwipeLeft), and results are read from
 * PlayerPrefs, Engine and the text that "show" returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The garage: the additive level "Garage" with the bikes bought with cash, survival or story, the story map, helmets.
public class GarageTests
{
	const string TapBuy = "tap 298 55";              // the shown bike's "Buy" / "Ride!"
	const string SwipeLeft = "drag 240 160 -400 0";  // 40 pixels a frame: the next bike

	static Play Open(string button, Play play = null)
	{
		// Taking an existing Play lets a caller set PlayerPrefs before Start; otherwise a fresh
		// game is used.
		play = (play ?? new Play()).Start();
		play.Do("wait 1", "tap " + button, "wait 1");
		return play;
	}

	[Fact]
	public void OpeningTheGarage_LoadsItOnce_ShowsEachBike_SwipesStep_AndCloseBringsTheMenuBack()
	{
		var play = new Play().Start();
		play.Do("wait 1");
		var shown = play.Do("tap GarageButton", "wait 1", "show");
		// The first open loads Garage additively. The reopen at the end sees no new "Loaded level"
		// line, so the loaded level is kept and shown again.
		Assert.Contains("Loaded level Garage (additive)", shown);
		Assert.Equal("GarageObject", GameObject.FindWithTag("GarageContent").transform.parent.name);
		Assert.DoesNotContain("text GarageButton", shown);
		Assert.Contains("text Name: Sport Bike", shown);
		Assert.Contains("text Class: Sportbikes", shown);
		Assert.Contains("text Description: A quick sport bike, good | for splitting lanes.", shown);
		Assert.Contains("text Buy: Ride!", shown);
		Assert.DoesNotContain("text Price", shown);
		// Opening marks default as bought. The five other bikes each show an active LockIcon.
		Assert.Equal(1, PlayerPrefs.GetInt("BikeBought_default"));
		Assert.Equal(5, Engine.Objects.Count(g => g.name == "LockIcon" && g.active));

		shown = play.Do(SwipeLeft, "wait 0.5", "show");
		Assert.Contains("text Name: Frisco Chopper", shown);
		Assert.Contains("text Price: $5000", shown);
		Assert.Contains("text Buy: Buy", shown);
		var sound = GameObject.FindWithTag("BikeInventory").audio;
		// Swiping to a bike plays that bike's rev clip on the BikeInventory audio.
		Assert.Equal("FriscoChopperRev", sound.clip.name);
		Assert.True(sound.isPlaying);
		Assert.Contains("text Name: Sport Bike", play.Do("drag 240 160 400 0", "wait 0.5", "show"));

		// SwipeLeft is sent after closing. The shown text then has no bike name, so the carousel
		// does not react while the garage is shut.
		shown = play.Do("tap GarageArrowClose", "wait 1", SwipeLeft, "show");
		Assert.Contains("text GarageButton: Garage", shown);
		Assert.DoesNotContain("text Name", shown);
		shown = play.Do("tap GarageButton", "wait 1", "show");
		Assert.DoesNotContain("Loaded level", shown);
		Assert.Contains("text Name: Sport Bike", shown);
	}

	[Fact]
	public void Buy_WithEnoughCash_SpendsThePrice_OwnsTheBike_AndRidesIt()
	{
		var play = Open("GarageButton");
		play.Do("tap GetCash");
		// GetCash brings cash to 10000. The Frisco Chopper costs 5000, which leaves 5000 and sets
		// both CurActiveBike and CurActiveBikePrefab.
		Assert.Equal(10000, PlayerPrefs.GetInt("PlayerCash"));
		var shown = play.Do(SwipeLeft, "wait 0.5", TapBuy, "wait 0.5", "show");
		Assert.Equal(5000, PlayerPrefs.GetInt("PlayerCash"));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeBought_FriscoChopper"));
		Assert.Equal("FriscoChopper", PlayerPrefs.GetString("CurActiveBike"));
		Assert.Equal("FriscoChopper", PlayerPrefs.GetString("CurActiveBikePrefab"));
		Assert.Contains("text Buy: Ride!", shown);
		Assert.Contains("text Cash: $5000", shown);
	}

	[Fact]
	public void Buy_WithTooLittleCash_BuysNothing_AndKeepsTheCash()
	{
		var play = new Play();
		// 4999 is one below the 5000 price, the closest case that must fail.
		PlayerPrefs.SetInt("PlayerCash", 4999);
		Open("GarageButton", play).Do(SwipeLeft, "wait 0.5", TapBuy, "wait 0.5");
		Assert.Equal(4999, PlayerPrefs.GetInt("PlayerCash"));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeBought_FriscoChopper"));
		Assert.Equal("default", PlayerPrefs.GetString("CurActiveBike"));
		Assert.Contains("text Buy: Buy", play.Do("show"));
	}

	[Fact]
	public void AnActiveBikeNotBought_FallsBackToTheFirstBike()
	{
		var play = new Play();
		// CafeRacer is saved as active but not bought, so opening resets both keys to default and
		// shows the Sport Bike.
		PlayerPrefs.SetString("CurActiveBike", "CafeRacer");
		Open("GarageButton", play);
		Assert.Equal("default", PlayerPrefs.GetString("CurActiveBike"));
		Assert.Equal("default", PlayerPrefs.GetString("CurActiveBikePrefab"));
		Assert.Contains("text Name: Sport Bike", play.Do("show"));
	}

	[Fact]
	public void Survival_RideWritesTheMode_FadesTheMusic_AndAsksForLevel2()
	{
		var play = Open("SurvivalArrow");
		var music = Camera.main.audio;
		play.Do(TapBuy, "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("GameMode", -1));
		// Half a second after Ride the level is still 1; level 2 follows during the next 1.5 s,
		// once the music has faded to 0.
		Assert.Equal("1", Engine.loadedLevel);
		Assert.Contains("Loaded level 2", play.Do("wait 1.5"));
		Assert.Equal("2", Engine.loadedLevel);
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void Story_RideOpensTheMap_ALevelAndPlayWriteCurrentLevel_AndAskForLevel2()
	{
		var play = Open("StoryArrow");
		var shown = play.Do(TapBuy, "wait 1", "show");
		Assert.Equal(1, PlayerPrefs.GetInt("GameMode"));
		Assert.Contains("text StoryPlayButton: Play", shown);
		Assert.Contains("text LevelObject0: 1", shown);
		Assert.DoesNotContain("text Name", shown);
		// Tapping a level on the map loads nothing by itself; only StoryPlayButton starts the
		// ride, and CurrentLevel then reads 1.
		Assert.DoesNotContain("Loaded level 2", play.Do("tap LevelObject1", "wait 2"));
		Assert.Contains("Loaded level 2", play.Do("tap StoryPlayButton", "wait 2"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void StoryMap_UnlocksTheLevelsBelowCurrentMaxLevel_WithTheirStars()
	{
		var play = new Play();
		var model = BikeSettings.GetBikeSettings(false).bikeModel;
		// CurrentMaxLevel 3 marks LevelObject0 to LevelObject2 as passed and leaves 3 and 4
		// locked. The awards key joins the model itself with 1, and its value of 2 lights two of
		// LevelObject1's three stars. LevelObject0 has no key and shows none.
		PlayerPrefs.SetInt("CurrentMaxLevel" + model.name, 3);
		PlayerPrefs.SetInt("AwardsEarned" + model + 1, 2);
		Open("StoryArrow", play).Do(TapBuy, "wait 1");
		string Look(string path) => GameObject.Find("StoryMap").transform.Find(path).renderer.material.name;
		Assert.Equal(new[] { "LevelPassed", "LevelPassed", "LevelPassed", "LevelLocked", "LevelLocked" },
			Enumerable.Range(0, 5).Select(i => Look("StoryMapLevels(Clone)/LevelObject" + i)));
		Assert.Equal(new[] { "StarEarned", "StarEarned", "StarNotEarned" },
			Enumerable.Range(0, 3).Select(i => Look("StoryMapLevels(Clone)/LevelObject1/AwardObject" + i)));
		Assert.Equal("StarNotEarned", Look("StoryMapLevels(Clone)/LevelObject0/AwardObject0"));
	}

	[Fact]
	public void GetHelmets_AddsOneATap_UpTo20_ThenReadsFull()
	{
		var play = new Play();
		// 19 is one below the cap of 20. One tap reaches 20 and reads Full, and a further tap
		// leaves 20 unchanged.
		PlayerPrefs.SetInt("HCovNam", 19);
		Open("GarageButton", play);
		Assert.Contains("text GetHelmets: Get  |  helmets", play.Do("show"));
		Assert.Contains("text GetHelmets: Helmets  |  Full", play.Do("tap GetHelmets", "show"));
		Assert.Equal(20, PlayerPrefs.GetInt("HCovNam"));
		Assert.Contains("text GetHelmets: Helmets  |  Full", play.Do("tap GetHelmets", "show"));
		Assert.Equal(20, PlayerPrefs.GetInt("HCovNam"));
	}
}
