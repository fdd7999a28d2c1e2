using UnityEngine;

/// <summary>
/// The bonus gold screen's slot machine; SetupSlotMachine readies it for a spin.
/// </summary>
public class SlotMachineController : MonoBehaviour
{
	[System.Serializable]
	public class Reel
	{
		public SpriteText text;
		public string[] symbols;
	}
	
	public Reel[] reels;
	public SpriteText resultText;
	
	public void SetupSlotMachine()
	{
		foreach(Reel reel in reels)
		{
			reel.text.Text = reel.symbols[Random.Range(0, reel.symbols.Length)];
		}
		resultText.Text = string.Empty;
	}
}
