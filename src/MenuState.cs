/// <summary>
/// The menu screens; MainMenu comes first because the menu starts there.
/// </summary>
public enum MenuState
{
	MainMenu,
	CarSelect,
	MissionSelect,
	HighScores,
	SlotMachine,
	BuyGoldMainMenu,
	BuyGoldCarSelect,
	BuyGoldCarLoadingScreen,
	BonusGoldMainMenu,
	BonusGoldCarSelect,
	Loading
}
