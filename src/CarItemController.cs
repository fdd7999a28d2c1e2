using UnityEngine;

/// <summary>
/// One car in the car list: its name and its lock.
/// </summary>
public class CarItemController : MonoBehaviour
{
	public PlayerCarStats car;
	public SpriteText nameText;
	public GameObject lockIcon;
	
	public void SetCar(PlayerCarStats newCar)
	{
		car = newCar;
		nameText.Text = car.Name;
	}
	
	// The prefab's name under Cars/, which the game scene loads.
	public void CarChosen()
	{
		DriveOrDie.playerCarResourceName = car.gameObject.name;
	}
}
