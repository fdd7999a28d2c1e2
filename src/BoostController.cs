/*
 * Mirrors the player car's boost state on the HUD and turns taps or the space key into boosts.
 * Update copies the charge and the boost time fraction into progress bars every frame. AddBoost
 * and BoostButtonTapped use BoostCount-1 to pick which flier to show or dismiss.
 */
using UnityEngine;

public class BoostController : MonoBehaviour {
	
	public PlayerCarControllerC playerCar;

	public UIButton boostButton;
	public UIProgressBar boostButtonProgressBar;
	public UIProgressBar boostChargeProgressBar;

	public GameObject[] boostFliers;

	void Start () {
		
	}
	
	void Update () {
		boostChargeProgressBar.Value = playerCar.boostCharging;
		if(playerCar.isBoosting){
			boostButtonProgressBar.Value = playerCar.BoostTime/playerCar.BoostDuration;
		}

		if(Input.GetKeyDown("space")){
			BoostButtonTapped();
		}
	}

	void EnteredOncomingLane(){
		
		boostChargeProgressBar.animation.Play("ShowBoostBar");
	}
	void ExitedOncomingLane(){
		boostChargeProgressBar.animation.Play("HideBoostBar");
	}


	void BoostButtonTapped(){
		// A boost starts only when none is running and at least one is stored, so taps during a
		// boost do nothing.
		if(!playerCar.isBoosting && playerCar.BoostCount > 0){
			boostButtonProgressBar.Value = 1;
			boostFliers[playerCar.BoostCount-1].animation.Play("BoostDismiss");
			playerCar.StartBoost();
		}
	}
	void AddBoost(){
		GameObject flyer = boostFliers[playerCar.BoostCount-1]; //-1 because HUD starts at zero, not one;
		flyer.SetActive(true);
		flyer.animation.Play("BoostFly"+playerCar.BoostCount);
		QF_GlobalSound.Play(SoundLibrary.Effect_Whoosh);
	}
}
