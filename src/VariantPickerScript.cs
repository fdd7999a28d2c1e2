using UnityEngine;

/// <summary>
/// A pooled car that shows one of its variants; index is -1 while the car is free.
/// </summary>
public class VariantPickerScript : MonoBehaviour
{
	public GameObject[] variants;
	public int index = -1;

	public void pickRandomVariant(int lane)
	{
		index = Random.Range(0, variants.Length);
		for(int i = 0; i < variants.Length; i++)
		{
			variants[i].SetActive(i == index);
		}
		gameObject.SetActive(true);
	}

	public void disable()
	{
		gameObject.SetActive(false);
		index = -1;
	}
}
