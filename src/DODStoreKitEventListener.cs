/*
 * Holds one Inspector-assignable reference, buyController, and has no behaviour of its own.
 */
using UnityEngine;

public class DODStoreKitEventListener : MonoBehaviour
{
		public GameObject buyController;
}
