/*
 * Trigger pickup: when a collider on layer 8 enters, it sends AddCoins or AddFuel with bonusValue
 * (5 by default) to that object, plays the matching sound, then deactivates itself.
 */
using UnityEngine;

public class BonusPickUp : MonoBehaviour
{
		public BonusType bonusType;
		public int bonusValue;

		public BonusPickUp()
		{
				this.bonusValue = 5;
				return;
		}

		private void OnTriggerEnter(Collider other)
		{
				if (other.gameObject.layer == 8)
				{
						switch (this.bonusType)
						{
								case BonusType.Coins:
										other.gameObject.SendMessage("AddCoins", this.bonusValue, SendMessageOptions.RequireReceiver);
										QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
										break;
								case BonusType.Fuel:
										other.gameObject.SendMessage("AddFuel", this.bonusValue);
										QF_GlobalSound.Play(SoundLibrary.Bonus_Fuel);
										break;
						}
						// Runs for every bonus type, including Score, which sends nothing.
						base.gameObject.SetActive(false);
				}
		}

		public enum BonusType
		{
				Score,
				Coins,
				Fuel
		}
}
