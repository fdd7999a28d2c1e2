/*
 * Holds a car's integer ratings, which SetupFromPlayerCarStats turns into driving values, plus its
 * name, price and selection data.
 */
using UnityEngine;

public class PlayerCarStats : MonoBehaviour {
	public int TopSpeed;
	public int Acceleration;
	public int Handling;
	public int MaxHealth;
	public int MaxFuel;
	public int MaxBoost;
	public string Name;
	public Vector3 CarSelectOffset = new Vector3(0,0,-2);
	public bool AppKeyRequired = false;
	public bool Purchased = false;
    public bool PriceIsInWrenches = false;
	public int Price = 0;

    //Swap Mob
    public bool ForSaleInSwapMob = false;

    /// <summary>
    /// Applied uniformly to the player car's shadow transform.
    /// </summary>
    public float PropScaleFactor;
    public int id;
}
