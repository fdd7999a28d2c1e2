/*
 * Every 3 s, deactivates this object once it is more than 400 units from the player along z.
 * Deactivation ends the coroutine and Start never runs again, so a reactivated object is no longer
 * checked.
 */
using System;
using System.Collections;
using UnityEngine;

public class DeactivateWhenFarAway : MonoBehaviour
{
		private DODGameController gameController;
		private Transform myTransform;

		private void Start()
		{
				this.gameController = UnityEngine.Object.FindObjectOfType(typeof(DODGameController)) as DODGameController;
				this.myTransform = base.transform;
				base.StartCoroutine(this.KillCoroutine());
				return;
		}

		private IEnumerator KillCoroutine()
		{
				while (true)
				{
						yield return new WaitForSeconds(3f);
						if (Mathf.Abs(this.myTransform.position.z - this.gameController.playerTransform.position.z) > 400f)
						{
								base.gameObject.SetActive(false);
						}
				}
		}
}
