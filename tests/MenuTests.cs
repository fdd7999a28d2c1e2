/*
 * Drives the main menu scene with xUnit facts, checking menu state, transition animations,
 * currency text and the level the menu loads against progress saved in PlayerPrefs. Each fact
 * opens the menu through OpenMenu and then calls MenuController the way its buttons would. Host
 * stands in for frames, keys, screen size and quitting. Static flags on DriveOrDie and the popup
 * counter are read after each step, so the order of calls within a fact matters.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	/// <summary>
	/// Returns the mission row at index i of the picker; in these facts 0 is Classic and 1 is
	/// Demolition.
	/// </summary>
	static MissionItemController Mission(MenuController menu, int i)
	{
		return menu.missionPicker.GetItem(i).gameObject.GetComponent<MissionItemController>();
	}

	/// <summary>
	/// Treats an object as on screen when its y is under 500, so medals and lock icons are judged
	/// by where they sit, not by whether they are active.
	/// </summary>
	static bool Shown(GameObject go)
	{
		return go.transform.position.y < 500;
	}

	[Fact]
	public void MenuOpensWithOldProgressConvertedOnce()
	{
		// Seeds progress under the old keys only. Money still reads 0 before the menu opens. After
		// opening, 1234 gold should show as 1,234, the lifetime total 2000 should be kept and car
		// 1 should count as unlocked.
		PlayerPrefs.SetInt("DOD3_Player_Money", 1234);
		PlayerPrefs.SetInt("DOD3_Total_Money", 2000);
		PlayerPrefs.SetInt("DOD3_Car1_Unlocked", 1);
		Assert.Equal(0, DriveOrDie.GetPlayerMoney());
		Host.SetScreen(1024, 768);
		MenuController menu = OpenMenu();
		Assert.Equal(MenuState.MainMenu, menu.menuState);
		Assert.Equal("1,234", menu.playerGoldText.Text);
		Assert.Equal("0", menu.playerWrenchText.Text);
		Assert.Equal(2000, DataLibraryPreferences.GetInt("DOD3_Total_Money"));
		Assert.True(DriveOrDie.GetCarUnlocked(1));
		// At 1024x768 the mission list keeps its base width of 300.
		Assert.Equal(300, menu.missionPicker.viewableArea.x);

		// Changing the old key and reloading the scene must not import it again: gold stays 1,234,
		// so the conversion runs once.
		PlayerPrefs.SetInt("DOD3_Player_Money", 5);
		Application.LoadLevel("DOD3_MainMenu");
		Host.Frame();
		Assert.Equal("1,234", Find<MenuController>().playerGoldText.Text);
	}

	[Fact]
	public void StartFlagsOpenTheirScreenOnce()
	{
		Host.SetScreen(1136, 640);
		// The flag is consumed on open: the menu jumps to mission select, parks the open clip on
		// its last frame and clears the flag.
		DriveOrDie.startMenuAtMissionScreen = true;
		MenuController menu = OpenMenu();
		Assert.Equal(MenuState.MissionSelect, menu.menuState);
		AnimationState open = menu.transitionManager.animation["OpenMissionSelect"];
		Assert.True(open.enabled);
		Assert.Equal(open.length, open.time);
		Assert.False(DriveOrDie.startMenuAtMissionScreen);
		// Width scales with the aspect ratio over 1.5: 300 * (1136 / 640) / 1.5 = 300 * 1.775 /
		// 1.5 = 355.
		Assert.Equal(300 * 1136 / 640f / 1.5f, menu.missionPicker.viewableArea.x, 2);

		DriveOrDie.startMenuAtBuyGoldScreen = true;
		Application.LoadLevel("DOD3_MainMenu");
		Host.Frame();
		menu = Find<MenuController>();
		Assert.Equal(MenuState.BuyGoldCarLoadingScreen, menu.menuState);
		Assert.True(menu.transitionManager.animation.IsPlaying("OpenBuyGoldMainMenu"));
		Assert.False(DriveOrDie.startMenuAtBuyGoldScreen);
		// Going back from the gold screen reached at start leads to loading, and after about a
		// second the game level is loaded.
		menu.GoBack();
		Assert.Equal(MenuState.Loading, menu.menuState);
		Host.Run(1.1f, 1 / 30f);
		Assert.Equal("DOD3_Game", Host.LoadedLevelName);
	}

	[Fact]
	public void ScreensPlayForwardAndBackAndEscapeQuitsOnlyFromMainMenu()
	{
		MenuController menu = OpenMenu();
		Animation clips = menu.transitionManager.animation;
		menu.OpenCarSelect();
		Assert.Equal(MenuState.CarSelect, menu.menuState);
		Assert.True(clips.IsPlaying("OpenCarSelect"));
		// Forward transitions play at speed 1 from time 0.
		Assert.Equal(1, clips["OpenCarSelect"].speed);
		Assert.Equal(0, clips["OpenCarSelect"].time);
		menu.OpenBuyGold();
		Assert.Equal(MenuState.BuyGoldCarSelect, menu.menuState);
		// A second OpenBuyGold toggles back to car select and replays the same clip at speed -1
		// from its last frame.
		menu.OpenBuyGold();
		Assert.Equal(MenuState.CarSelect, menu.menuState);
		Assert.Equal(-1, clips["OpenBuyGoldCarSelect"].speed);
		Assert.Equal(clips["OpenBuyGoldCarSelect"].length, clips["OpenBuyGoldCarSelect"].time);

		menu.OpenBonusGold();
		Assert.Equal(MenuState.BonusGoldCarSelect, menu.menuState);
		// The first slot reel shows one of its own symbols as soon as the bonus screen opens.
		Assert.Contains(menu.bonusGoldScreen.reels[0].text.Text, menu.bonusGoldScreen.reels[0].symbols);
		// Escape acts like GoBack here and reverses the bonus clip.
		Host.PressKey("escape");
		Host.Frame();
		Assert.Equal(MenuState.CarSelect, menu.menuState);
		Assert.Equal(-1, clips["OpenBonusGoldCarSelect"].speed);
		menu.OpenMissionSelect();
		// From mission select the bonus gold button leaves the state unchanged.
		menu.OpenBonusGold();
		Assert.Equal(MenuState.MissionSelect, menu.menuState);
		// Two steps back: mission select to car select, then car select to the main menu, which
		// plays OpenCarSelect in reverse.
		menu.GoBack();
		menu.GoBack();
		Assert.Equal(MenuState.MainMenu, menu.menuState);
		Assert.True(clips.IsPlaying("OpenCarSelect"));
		Assert.Equal(-1, clips["OpenCarSelect"].speed);

		// While a popup is open, escape does not quit even on the main menu; once the popup is
		// cancelled, the same key asks Host to quit.
		menu.unlockCarPopup.Open(menu.carPicker.selectedCarStats);
		Host.PressKey("escape");
		Host.Frame();
		Assert.False(Host.QuitRequested);
		menu.unlockCarPopup.CancelButtonPressed();
		Host.PressKey("escape");
		Host.Frame();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void CarIsChosenOrUnlockedInItsCurrencyOrSentToBuyGold()
	{
		PlayerPrefs.SetInt("DOD3_Player_Money", 600);
		MenuController menu = OpenMenu();
		menu.OpenCarSelect();
		// The default car is already owned, so selecting it stores its resource name and moves on
		// to mission select.
		menu.ClickSelectCarButton();
		Assert.Equal("010.Buckley", DriveOrDie.playerCarResourceName);
		Assert.Equal(MenuState.MissionSelect, menu.menuState);
		menu.GoBack();

		UIScrollList cars = menu.carPicker.GetComponent<UIScrollList>();
		cars.ClickItem(cars.GetItem(1));
		CarItemController roadster = menu.carPicker.selectedCar;
		Assert.True(roadster.lockIcon.activeSelf);
		// The second car is locked and priced at 3 wrenches. With no wrenches held, selecting it
		// opens the buy gold screen and no confirm popup.
		roadster.car.PriceIsInWrenches = true;
		roadster.car.Price = 3;
		menu.ClickSelectCarButton();
		Assert.Equal(MenuState.BuyGoldCarSelect, menu.menuState);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		menu.GoBack();

		// With 5 wrenches the confirm popup opens. Accepting spends 3, leaving 2, and gold stays
		// at 600 because the price is in wrenches.
		DriveOrDie.AddPlayerWrenches(5);
		menu.ClickSelectCarButton();
		Assert.Equal(1, Popup1ButtonController.openPopupCount);
		Assert.Equal("Unlock Roadster for 3 wrenches?", menu.unlockCarPopup.messageText.Text);
		menu.unlockCarPopup.OkButtonPressed();
		Assert.Equal("2", menu.playerWrenchText.Text);
		Assert.Equal("600", menu.playerGoldText.Text);
		Assert.False(roadster.lockIcon.activeSelf);
		menu.ClickSelectCarButton();
		Assert.Equal("020.Roadster", DriveOrDie.playerCarResourceName);
		Assert.Equal(MenuState.MissionSelect, menu.menuState);
	}

	[Fact]
	public void AppKeyCarOpensOnlyWithItsKeyAndStaysOpen()
	{
		PlayerPrefs.SetInt("DOD3_Player_Money", 600);
		MenuController menu = OpenMenu();
		// With app keys supported and the car needing one, selecting it does not buy it, opens no
		// popup and stays on car select.
		AppKeyManager.supported = true;
		UIScrollList cars = menu.carPicker.GetComponent<UIScrollList>();
		cars.ClickItem(cars.GetItem(1));
		PlayerCarStats roadster = menu.carPicker.selectedCarStats;
		roadster.AppKeyRequired = true;
		menu.OpenCarSelect();
		menu.ClickSelectCarButton();
		Assert.False(roadster.Purchased);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		Assert.Equal(MenuState.CarSelect, menu.menuState);

		menu.GoBack();
		// Once the key is held, the market's quantity callback marks the car purchased, and it can
		// then be chosen.
		AppKeyManager.heldKeys.Add("Roadster");
		menu.OpenCarSelect();
		Find<SwapMobManager>().onItemQuantityChange("0|1");
		Assert.True(roadster.Purchased);
		menu.ClickSelectCarButton();
		Assert.Equal("020.Roadster", DriveOrDie.playerCarResourceName);
	}

	[Fact]
	public void LockedMissionShakesOpenOneLoadsTheGame()
	{
		// A score of 0.2 on Classic shows as 0.20 mi with no medal, and Demolition stays locked
		// behind Classic.
		PlayerPrefs.SetFloat("DOD3_Mission0_Score", 0.2f);
		MenuController menu = OpenMenu();
		MissionItemController classic = Mission(menu, 0), demolition = Mission(menu, 1);
		Assert.Equal("0.20 mi", classic.highScoreText.Text);
		Assert.True(Shown(classic.medalNone));
		Assert.False(Shown(classic.medalBronze));
		Assert.True(demolition.IsLocked());
		Assert.Equal("Classic", demolition.lockTextMission.Text);

		// Picking a locked mission only shakes its lock icon; DriveOrDie.mission stays null.
		menu.missionPicker.ClickItem(demolition.GetComponent<UIListItem>());
		menu.MissionSelected();
		Assert.True(demolition.lockIcon.animation.IsPlaying("Shake"));
		Assert.Null(DriveOrDie.mission);

		// An open mission stores its resource name and fills the loading title and a quote. After
		// about a second it hands over to the game level.
		menu.missionPicker.ClickItem(classic.GetComponent<UIListItem>());
		menu.MissionSelected();
		Assert.Equal("010.Classic", DriveOrDie.playerMissionResourceName);
		Assert.Equal("Classic", menu.loadingScreen.titleText.Text);
		Assert.NotEmpty(menu.loadingScreen.quoteText.Text);
		Assert.Equal(MenuState.Loading, menu.menuState);
		Host.Run(1.1f, 1 / 30f);
		Assert.Equal("DOD3_Game", Host.LoadedLevelName);
	}

	[Fact]
	public void BronzeOpensTheNextMissionAndOneMedalShows()
	{
		// A score of 0.3 on Classic is enough for bronze and unlocks Demolition, and 10 on
		// Demolition earns gold. In each row exactly one of the four medal objects is shown.
		PlayerPrefs.SetFloat("DOD3_Mission0_Score", 0.3f);
		PlayerPrefs.SetFloat("DOD3_Mission1_Score", 10);
		MenuController menu = OpenMenu();
		MissionItemController classic = Mission(menu, 0), demolition = Mission(menu, 1);
		Assert.False(demolition.IsLocked());
		Assert.False(Shown(demolition.lockIcon));
		Assert.Equal(new[] { false, true, false, false }, new[] { Shown(classic.medalNone), Shown(classic.medalBronze), Shown(classic.medalSilver), Shown(classic.medalGold) });
		Assert.Equal(new[] { false, false, false, true }, new[] { Shown(demolition.medalNone), Shown(demolition.medalBronze), Shown(demolition.medalSilver), Shown(demolition.medalGold) });
	}

	[Fact]
	public void SwapMobMarketGetsWrenchesAndCarsAndItsCallbacksUpdateTheMenu()
	{
		MenuController menu = OpenMenu();
		PlayerCarStats roadster = ((GameObject)Resources.Load("Cars/020.Roadster")).GetComponent<PlayerCarStats>();
		DriveOrDie.AddPlayerWrenches(7);
		// Console output is captured around the market call and restored in finally, so a throwing
		// call cannot leave later tests writing into the buffer.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			menu.OpenSwapMobMarket();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("CreateIntent(com.unity3d.player.UnityPlayer.currentActivity, 7, 1, 0, 1,", log.ToString());

		SwapMobManager swapMob = Find<SwapMobManager>();
		// The quantity callback leaves car 1's inventory at 2 and marks the roadster bought. The
		// credit callback adds 5 to the 7 wrenches, so the label reads 12.
		swapMob.onItemQuantityChange("1|2");
		Assert.Equal(2, DriveOrDie.GetCarInventory(1));
		Assert.True(roadster.Purchased);
		swapMob.onCreditChange("5");
		Assert.Equal("12", menu.playerWrenchText.Text);
	}

	[Fact]
	public void TellFriendAsksForAnEmailAndQuitQuits()
	{
		// The tracking log and last email subject are reset first, so the checks only see what
		// TellFriendClicked produced.
		TrackAnywhere.events.Clear();
		EtceteraAndroid.lastEmailSubject = null;
		MenuController menu = OpenMenu();
		menu.TellFriendClicked();
		Assert.Equal("Drive or Die 3", EtceteraAndroid.lastEmailSubject);
		Assert.Contains((1010, 0), TrackAnywhere.events);
		menu.QuitGame();
		Assert.True(Host.QuitRequested);
	}
}
