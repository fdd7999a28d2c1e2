/*
 * Drives the main menu's screen flow. Each Open method plays a named transition and records the
 * new screen in menuState, and GoBack reverses the transition that matches menuState. Start reads
 * one-shot DriveOrDie flags to begin at mission select or buy gold, widens the mission list on
 * wide screens, and shows the gold and wrench totals. Choosing an unlocked mission stores it in
 * DriveOrDie and loads the game scene after one second. Escape goes back, or quits from the main
 * menu, unless a popup is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour 
{
	public UI_TransitionManager transitionManager;
	public CarPickerController carPicker;
	public UIScrollList missionPicker;
	public UnlockCarController unlockCarPopup;
	public LoadingScreenController loadingScreen;
	public SlotMachineController bonusGoldScreen;
	public SpriteText playerGoldText;
	public SpriteText playerWrenchText;
	
	
	public AlignToSpriteText playerGoldIcon;
	public AlignToSpriteText playerWrenchIcon;
	public GameObject freeGoldButton;
	public GameObject menuBackButton;
	
	// Current menu state
	public MenuState menuState;
	
	void Start() 
	{
		gameObject.name = "MenuController";
		
		DriveOrDie.ConvertPreferencesToDataLibrary();
		
		// Time scale carries over between scenes, so the menu resets it to normal speed.
		Time.timeScale = 1.0f;
		
		if(DriveOrDie.startMenuAtMissionScreen) 
		{
			// An instant transition skips the animation. The flag is cleared so the next menu load
			// starts normally.
			transitionManager.TransitionInstantly("OpenMissionSelect");
			menuState = MenuState.MissionSelect;
			DriveOrDie.startMenuAtMissionScreen = false;
		}
		else if(DriveOrDie.startMenuAtBuyGoldScreen)
		{
			// OpenBuyGold branches on menuState as it stood before Start. The state is then
			// overwritten, so Back from this screen runs PlayGame.
			OpenBuyGold();
			DriveOrDie.startMenuAtBuyGoldScreen = false;
			menuState = MenuState.BuyGoldCarLoadingScreen;
		}
		
		// Get orthographic size and expand it on iPad
		const float kBaseAspectRatio = 1.5f;	// iPhone aspect ratio
		// Ratio of the screen's aspect to 1.5. For example, 1136x640 gives 1.775/1.5 ≈ 1.18,
		// widening the list by about 18%. 1024x768 gives 0.89, which is clamped to 1, so screens
		// narrower than 3:2 keep the base width.
		float aspectRatio = (float)Screen.width / (float)Screen.height / kBaseAspectRatio; 
		if(aspectRatio < 1) aspectRatio = 1;
		missionPicker.viewableArea = new Vector2(missionPicker.viewableArea.x * aspectRatio, missionPicker.viewableArea.y);
		
		UpdatePlayerGold();
	}
	
	public void QuitGame()
	{
		Debug.Log("Quitting Game...");
		Application.Quit();
	}
	
	public void HideBackButton()
	{
		menuBackButton.animation.Play("HideBackButton");
	}
	
	public void ShowBackButton()
	{
		menuBackButton.animation.Play("ShowBackButton");
	}
	
	
	public void UpdateCarLocks()
	{
		carPicker.CheckCarLocks();
	}
	
	
	public void UpdatePlayerGold()
	{
		// Group separators and no decimals, so 12345 shows as 12,345 in cultures that use a comma.
		playerGoldText.Text = DriveOrDie.GetPlayerMoney().ToString("#,0");
		playerWrenchText.Text = DriveOrDie.GetPlayerWrenches().ToString("#,0");

		// The icons are realigned after the text may have changed length.
		playerGoldIcon.UpdatePosition();
		playerWrenchIcon.UpdatePosition();
	}
	
	public void MissionSelected()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);

		IUIListObject selectedMissionItem = missionPicker.SelectedItem;
		MissionItemController missionItem = selectedMissionItem.gameObject.GetComponent<MissionItemController>();
		
		// A locked mission only plays its lock icon animation.
		if(missionItem.IsLocked())
		{
			missionItem.lockIcon.animation.Play();
		}
		else
		{
			// Both the mission and its resource name are stored in DriveOrDie for the game scene
			// to read.
			DriveOrDie.mission = missionItem.mission;
			DriveOrDie.playerMissionResourceName = missionItem.mission.name;
			loadingScreen.SetMission(missionItem.mission);
			Debug.Log("Setting selected mission to: " + DriveOrDie.playerMissionResourceName);
			PlayGame();
		}
		
	}
	
	public void OpenSwapMobMarket()
	{
		// A dictionary's Keys and Values enumerate in the same order, so carIds[i] and
		// quantities[i] stay paired.
		Dictionary<int, int> intersectInventory = DriveOrDie.GetFullCarInventory(true);
		int[] carIds = new int[intersectInventory.Keys.Count];
		int[] quantities = new int[intersectInventory.Values.Count];
		intersectInventory.Keys.CopyTo(carIds, 0);
		intersectInventory.Values.CopyTo(quantities, 0);
		SwapMobManager.CreateIntent(DriveOrDie.GetPlayerWrenches(), carIds, quantities);
	}
	
	public void OpenBonusGold()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		// The start-at-buy-gold state counts as the main menu here.
		if(menuState == MenuState.MainMenu || menuState == MenuState.BuyGoldCarLoadingScreen)
		{
			Debug.Log("Opening Main Menu Bonus Gold screen...");
			menuState = MenuState.BonusGoldMainMenu;
			transitionManager.TransitionPlay("OpenBonusGoldMainMenu");
			
			bonusGoldScreen.SetupSlotMachine();
		}
		else if(menuState == MenuState.CarSelect)
		{
			Debug.Log("Opening Car Select Bonus Gold screen...");
			menuState = MenuState.BonusGoldCarSelect;
			transitionManager.TransitionPlay("OpenBonusGoldCarSelect");
			
			bonusGoldScreen.SetupSlotMachine();
		}
		else
		{
			Debug.LogWarning("Invalid MenuState to open bonus gold screen: " + menuState);
		}
	}
	
	public void OpenMissionSelect()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);

		menuState = MenuState.MissionSelect;
		transitionManager.TransitionPlay("OpenMissionSelect");
	}
	
	public void OpenHighScores()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		menuState = MenuState.HighScores;
		transitionManager.TransitionPlay("OpenHighScores");
	}
	
	public void OpenCarSelect()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
				
		menuState = MenuState.CarSelect;
		transitionManager.TransitionPlay("OpenCarSelect");
		carPicker.CheckAppKeyLocks();
	}
	
	public void OpenBuyGold()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		// Only these three states do anything. Pressing again on the car-select buy screen acts as
		// Back.
		if(menuState == MenuState.CarSelect)
		{
			menuState = MenuState.BuyGoldCarSelect;
			transitionManager.TransitionPlay("OpenBuyGoldCarSelect");
		}
		else if(menuState == MenuState.MainMenu)
		{
			menuState = MenuState.BuyGoldMainMenu;
			transitionManager.TransitionPlay("OpenBuyGoldMainMenu");
		}
		else if(menuState == MenuState.BuyGoldCarSelect)
		{
			GoBack();
		}
	}
	
	public void OpenBuyPowerups()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		menuState = MenuState.SlotMachine;
		transitionManager.TransitionPlay("OpenBuyPowerups");
	}
	
	public void ClickSelectCarButton()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		// Nothing happens unless a car's stats are selected.
		if(carPicker.selectedCarStats)
		{
			if(carPicker.selectedCarStats.Purchased)
			{
				carPicker.selectedCar.CarChosen();
				OpenMissionSelect();
			}
			else if(carPicker.selectedCarStats.AppKeyRequired && AppKeyManager.IsAppKeySupported())
			{
				Debug.Log("MenuController: Opening AppKey wizard for car: " + carPicker.selectedCarStats.Name);
				AppKeyManager.CheckAppKeyWithWizard(carPicker.selectedCarStats.Name);
			}
			else
			{
				// Here price holds the player's balance in the car's currency. A 500-gold car with
				// 300 gold opens buy gold instead of the unlock popup.
				int price = 0;
				if(carPicker.selectedCarStats.PriceIsInWrenches)
				{
					price = DriveOrDie.GetPlayerWrenches();
				}
				else
				{
					price = DriveOrDie.GetPlayerMoney();
				}

				if(carPicker.selectedCarStats.Price <= price)
				{
					unlockCarPopup.Open(carPicker.selectedCarStats);			
				}
				else
				{
					OpenBuyGold();	
				}
			}
		}
	}
	
	public void PlayGame()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);	
		
		// Loading has no case in GoBack, so escape does nothing once loading starts.
		menuState = MenuState.Loading;
		transitionManager.TransitionPlay("OpenLoadingScreen");
		StartCoroutine(WaitAndLoadGame());
	}
	
	IEnumerator WaitAndLoadGame()
	{
		// One second lets the loading-screen transition play before the async scene load begins.
		yield return new WaitForSeconds(1.0f);	
		Application.LoadLevelAsync("DOD3_Game");		
	}
	
	public void TellFriendClicked()
	{
		// Records a tracking event, then opens an email composer with no recipient and a body
		// containing HTML markup.
		TrackAnywhere.RegisterEvent(1010, 0);
		EtceteraAndroid.showEmailComposer(string.Empty,"Drive or Die 3","Check out this awesome game for Android, iPhone, iPad!  <br/>"+
			"<a href='http://www.games.example/driveordie3'>Drive or Die 3</a>",true);
	}
	
	void Update()
	{
		// Escape is ignored while any popup counts as open.
		if(Input.GetKeyDown("escape") && Popup1ButtonController.openPopupCount < 1)
		{
			if(menuState == MenuState.MainMenu)
			{
				Application.Quit();
			}
			else
			{
				GoBack();
			}
		}
	}
	
	public void GoBack()
	{		
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		
		switch(menuState)
		{
		// Each case sets the parent screen's state and reverses the transition that opened the
		// current screen.
		case MenuState.MissionSelect:
			Debug.Log("Going back to car select");
			menuState = MenuState.CarSelect;
			transitionManager.TransitionReverse("OpenMissionSelect");
			break;
		case MenuState.CarSelect:
			Debug.Log("Going back to main menu");
			menuState = MenuState.MainMenu;
			transitionManager.TransitionReverse("OpenCarSelect");
			break;
		case MenuState.BuyGoldCarSelect:
			Debug.Log("Going from Buy Gold to car select");
			menuState = MenuState.CarSelect;
			transitionManager.TransitionReverse("OpenBuyGoldCarSelect");
			break;
		case MenuState.SlotMachine:
			Debug.Log("Going from Powerup screen to car select");
			menuState = MenuState.CarSelect;
			transitionManager.TransitionReverse("OpenBuyPowerups");
			break;
		case MenuState.BuyGoldMainMenu:
			Debug.Log("Going from Buy Gold to Main Menu");
			menuState = MenuState.MainMenu;
			transitionManager.TransitionReverse("OpenBuyGoldMainMenu");
			break;
		case MenuState.BuyGoldCarLoadingScreen:
			Debug.Log("Going from Buy Gold back to the Game");
			// MainMenu is set first, but PlayGame replaces it with Loading at once.
			menuState = MenuState.MainMenu;
			PlayGame();
			break;
		case MenuState.BonusGoldMainMenu:
			Debug.Log("Going from Bonus Gold to MainMenu");
			menuState = MenuState.MainMenu;
			transitionManager.TransitionReverse("OpenBonusGoldMainMenu");
			break;
		case MenuState.BonusGoldCarSelect:
			Debug.Log("Going from Bonus Gold to Car Select");
			menuState = MenuState.CarSelect;
			transitionManager.TransitionReverse("OpenBonusGoldCarSelect");
			break;
		case MenuState.HighScores:
			Debug.Log("Going back to main menu");
			menuState = MenuState.MainMenu;
			transitionManager.TransitionReverse("OpenHighScores");
			break;
		// States without a case, such as MainMenu and Loading, have no back step.
		default:
			break;
		}
	}
} // end class
