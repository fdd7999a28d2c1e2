using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the car list, keeps the selected car and shows which cars are locked.
/// </summary>
public class CarPickerController : MonoBehaviour
{
	public GameObject listItemPrefab;
	public CarItemController selectedCar;
	public PlayerCarStats selectedCarStats;
	
	private UIScrollList scroller;
	private List<CarItemController> carItems = new List<CarItemController>();
	
	void Start()
	{
		scroller = gameObject.GetComponent<UIScrollList>();
		scroller.SetValueChangedDelegate(CarClickedDelegate);
		
		FillList();
		CheckCarLocks();
		if(carItems.Count > 0)
		{
			SelectCar(carItems[0]);
		}
	}
	
	void FillList()
	{
		scroller.ClearList(true);
		foreach(GameObject carObject in DriveOrDie.GetAllCarObjects())
		{
			GameObject newItem = (GameObject) Instantiate(listItemPrefab);
			CarItemController carItem = newItem.GetComponent<CarItemController>();
			carItem.SetCar(carObject.GetComponent<PlayerCarStats>());
			carItems.Add(carItem);
			scroller.AddItem(newItem);
		}
	}
	
	void CarClickedDelegate(IUIObject obj)
	{
		SelectCar(scroller.SelectedItem.gameObject.GetComponent<CarItemController>());
	}
	
	void SelectCar(CarItemController carItem)
	{
		selectedCar = carItem;
		selectedCarStats = carItem.car;
	}
	
	// Purchased is set on the car prefab's stats, which the menu reads; a held app key keeps its
	// car open.
	public void CheckCarLocks()
	{
		foreach(CarItemController carItem in carItems)
		{
			SetPurchased(carItem, DriveOrDie.GetCarUnlocked(carItem.car.id));
		}
		CheckAppKeyLocks();
	}
	
	public void CheckAppKeyLocks()
	{
		foreach(CarItemController carItem in carItems)
		{
			if(carItem.car.AppKeyRequired && AppKeyManager.IsAppKeyHeld(carItem.car.Name))
			{
				SetPurchased(carItem, true);
			}
		}
	}
	
	void SetPurchased(CarItemController carItem, bool purchased)
	{
		carItem.car.Purchased = purchased;
		carItem.lockIcon.SetActive(!purchased);
	}
}
