using UnityEngine;

/// <summary>
/// Asks whether to unlock a car for its price; OK pays in gold or wrenches and adds the car.
/// </summary>
public class UnlockCarController : Popup2ButtonController
{
	public MenuController menu;
	
	private PlayerCarStats car;
	
	public void Open(PlayerCarStats carToUnlock)
	{
		car = carToUnlock;
		// OkButtonPressed sends methodToCall to okDelegate.
		okDelegate = gameObject;
		methodToCall = "UnlockCar";
		string currency = car.PriceIsInWrenches ? "wrenches" : "gold";
		base.Open("Unlock " + car.Name + " for " + car.Price + " " + currency + "?");
	}
	
	public void UnlockCar()
	{
		if(car.PriceIsInWrenches)
		{
			DriveOrDie.SubtractPlayerWrenches(car.Price);
		}
		else
		{
			DriveOrDie.SubtractPlayerMoney(car.Price);
		}
		DriveOrDie.AddToCarInventory(car.id, 1);
		
		menu.UpdatePlayerGold();
		menu.UpdateCarLocks();
	}
}
