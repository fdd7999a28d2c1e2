using UnityEngine;
using System.Collections;

/// <summary>
/// Align an object's position to match a SpriteText's position and dimensions
/// </summary>
public class AlignToSpriteText : MonoBehaviour
{
	public enum AlignHorizontalEnum
	{
		None,
		Left,
		Center,
		Right,
	}
	
	public enum AlignVerticalEnum
	{
		None,
		Top,
		Center,
		Bottom,
	}
	
	/// <summary>
	/// The text object to which we will align
	/// </summary>
	public SpriteText targetText;
	
	/// <summary>
	/// Align to the horizontal part of this text
	/// </summary>
	public AlignHorizontalEnum alignHorizontal;
	
	/// <summary>
	/// Align to the vertical part of this text
	/// </summary>
	public AlignVerticalEnum alignVertical;
	
	/// <summary>
	/// If the text may move (e.g. it's a narration box), realign to the text every frame
	/// </summary>
	public bool updateEveryFrame = false;
	
	private void Start()
	{
		StartCoroutine(WaitAndUpdatePosition());
	}
	
	private void Update()
	{
		//Update position every frame, if desired
		if (updateEveryFrame)
		{
			UpdatePosition();
		}
	}
	
	/// <summary>
	/// Waits one update frame before updating position, so SpriteText has time to update its text layout
	/// </summary>
	private IEnumerator WaitAndUpdatePosition()
	{
		// Waiting one frame lets the SpriteText lay out its text before its bounds are read.
		yield return null;
		
		UpdatePosition();
	}
	
	/// <summary>
	/// Update this object's position to match the target text object
	/// </summary>
	public void UpdatePosition()
	{
		// With both axes set to None there is nothing to align.
		if (alignHorizontal == AlignHorizontalEnum.None && alignVertical == AlignVerticalEnum.None)
		{
			return;
		}
		
		if (!targetText)
		{
			Debug.LogWarning("AlignToSpriteText::UpdatePosition(): No target text assigned, cannot update position.");
			return;
		}
		
		// An axis set to None keeps its current local coordinate.
		float newX = transform.localPosition.x;
		float newY = transform.localPosition.y;
		
		//Handle horizontal alignment
		switch (alignHorizontal)
		{
			case AlignHorizontalEnum.Left:
				newX = targetText.TopLeft.x;
			break;
			
			case AlignHorizontalEnum.Center:
				newX = targetText.GetCenterPoint().x;
			break;
			
			case AlignHorizontalEnum.Right:
				newX = targetText.BottomRight.x;
			break;
		}
		
		//Handle vertical alignment
		switch (alignVertical)
		{
			case AlignVerticalEnum.Top:
				newY = targetText.TopLeft.y;
			break;
		
			case AlignVerticalEnum.Center:
				newY = targetText.GetCenterPoint().y;
			break;
		
			case AlignVerticalEnum.Bottom:
				newY = targetText.BottomRight.y;
			break;
		}
		
		//Apply position
		transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
		
	}
	
}
