/*
 * A family of popups that share one static open count. The one-button base centres itself on the
 * GUI camera, plays open and dismiss animations, and sends a named message to a delegate object on
 * OK. Close moves the popup away through a coroutine after the dismiss clip, and the next Open
 * stops that coroutine. The two-button subclass adds cancel handling and recentres OK when cancel
 * is hidden. The text-entry subclass adds a text box whose commit acts as OK, and the last
 * subclass counts the characters left out of 140.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup1ButtonController : MonoBehaviour
{
	public Camera guiCamera;
	public string guiCameraName;
	
	public SpriteText messageText;
	public UIButton okButton;
	
	public AudioClip openSound;
	
	public GameObject okDelegate;
	public string methodToCall;
	public bool debugging = false;
	
	public bool playOpenSound = true;
	public bool closeOnOkPressed = true;
	public bool animateOpenAndClose = true;
	
	
	/// <summary>
	/// Shared by all popups: Open adds one and Close subtracts one. MenuController ignores escape
	/// while it is 1 or more.
	/// </summary>
	public static int openPopupCount = 0;

	public void Open()
	{
		
		if(debugging)
		{
			Debug.Log("Opening popup!");
		}
		
		// Counted before the camera lookup; a failed open takes it back.
		openPopupCount++;
		
		// guiCamera may be set in the inspector; otherwise it is found by name once and cached.
		if(!guiCamera)
		{
			GameObject cameraObject = GameObject.Find(guiCameraName);
			if(cameraObject)
			{
				guiCamera = cameraObject.GetComponent<Camera>();
			}
			else
			{
				Debug.LogWarning("Cannot open popup, camera '" + guiCameraName + "' not found!");
				openPopupCount--;
				return;
			}
		}
		// Viewport point (0.5, 0.5) is the camera's centre; z 50 places the popup 50 units in
		// front of the camera.
		transform.position = guiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 50));
		
		PlayOpenAnimation();
		
		if(audio != null && playOpenSound) audio.PlayOneShot(openSound);
	}

	void PlayOpenAnimation()
	{
		AnimationState openState = animation["OpenPopup"];
		if(!animateOpenAndClose)
		{
			// Jumping to the clip's end shows the popup fully open at once.
			openState.time = openState.length;
		}
		
		animation.Play("OpenPopup");
		// Stops a move still pending from an earlier Close, which would otherwise push the
		// reopened popup away. The string form matches the string StartCoroutine in Close.
		StopCoroutine("MovePopup");
	}
	
	public void Open(string message)
	{
		messageText.Text = message;
		Open();
	}
	
	public void OkButtonPressed()
	{
		if(debugging)
			Debug.Log("Ok Button Pressed!");
		// The delegate runs before closeOnOkPressed is read, so a delegate that changes the flag
		// affects this same press.
		if(okDelegate)
			okDelegate.SendMessage(methodToCall);
			
		if(closeOnOkPressed)
			Close();
	}
	
	public void Close() // Public so can be closed with a 1 button popup delegate
	{
		openPopupCount--;
		if(debugging)
		{
			Debug.Log("Popup closed!");
		}
		
		animation.Play("DismissPopup");
		if(animateOpenAndClose)
		{
			StartCoroutine("MovePopup", animation["DismissPopup"].length);
		}
		else
		{
			StartCoroutine("MovePopup", 0.0f);
		}
	}
	
	IEnumerator MovePopup(float delay)
	{
		// With zero delay, the move happens at once instead of waiting.
		if(delay > 0) yield return new WaitForSeconds(delay);
		// A 1000-unit shift on each axis takes the popup out of view; the next Open places it back
		// at the camera centre.
		transform.Translate(new Vector3(1000.0f, 1000.0f, 1000.0f));
	}
	
	public void ShowOkButton()
	{
		okButton.gameObject.SetActive(true);
	}
	
	public void HideOkButton()
	{
		okButton.gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		ShowOkButton();
	}
}


public class Popup2ButtonController : Popup1ButtonController
{
	public UIButton cancelButton;
	public GameObject cancelDelegate;
	public string cancelMethodToCall;
	public bool closeOnCancelPressed = true;
	
	private bool cancelButtonVisible = true;
	
	public void CancelButtonPressed()
	{
		if(debugging)
		{
			Debug.Log("Cancel button pressed!");
		}
			
		if(cancelDelegate)
			cancelDelegate.SendMessage(cancelMethodToCall);
		
		if(closeOnCancelPressed)
			Close();
	}
	
	private void PositionOkButton()
	{
		// OK sits at x 25 beside cancel, or at x 0 when cancel is hidden.
		if(cancelButtonVisible)
		{
			okButton.transform.localPosition = new Vector3(25.0f, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
		}
		else
		{
			okButton.transform.localPosition = new Vector3(0.0f, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// new hides the base method rather than overriding it, so calls through a
	/// Popup1ButtonController reference skip the repositioning.
	/// </summary>
	new public void ShowOkButton()
	{
		okButton.gameObject.SetActive(true);
		PositionOkButton();
	}
	
	public void ShowCancelButton()
	{
		cancelButtonVisible = true;
		cancelButton.gameObject.SetActive(true);
		PositionOkButton();
	}
	
	public void HideCancelButton()
	{
		cancelButtonVisible = false;
		cancelButton.gameObject.SetActive(false);
		PositionOkButton();
	}
	
	public void ShowAllButtons()
	{
		// ShowCancelButton repositions OK afterwards, so the base version is enough here.
		base.ShowOkButton();
		ShowCancelButton();
	}
	
	public void HideAllButtons()
	{
		HideOkButton();
		HideCancelButton();
	}
	
	
	/// <summary>
	/// Like ShowOkButton, this hides the base method; the static type of the reference decides
	/// which Reset runs.
	/// </summary>
	new public void Reset()
	{
		ShowAllButtons();
	}
}

public class PopupTextEntryController : Popup2ButtonController
{
	public UITextField textBox;
	
	protected void Start()
	{
		// Committing the text box acts like pressing OK.
		textBox.AddCommitDelegate(TextCommitDelegate);
	}
	
	public void Open(string message, string defaultText)
	{
		// The text is set before Open, so the default text is already there when the popup
		// appears.
		textBox.Text = defaultText;
		Open(message);
	}
	
	void TextCommitDelegate(IKeyFocusable control)
	{
		OkButtonPressed();
	}
	
	public void HideTextbox()
	{
		textBox.gameObject.SetActive(false);
	}
	
	public void ShowTextbox()
	{
		textBox.gameObject.SetActive(true);
	}
	
	public new void Reset()
	{
		base.Reset();
		// Shows the text box again, since HideTextbox may have hidden it, and empties it.
		textBox.gameObject.SetActive(true);
		textBox.Text = string.Empty;
	}
}


public class PopupTwitterController : PopupTextEntryController
{
	public SpriteText charsLeftText;
	
	/// <summary>
	/// Unity still calls this private Start as the type's message. It calls base.Start so the
	/// commit delegate is registered too.
	/// </summary>
	private new void Start()
	{
		base.Start();
		textBox.AddValueChangedDelegate(TextChanged);
	}
	
	void TextChanged(IUIObject obj)
	{
		// 140 minus the current length; for example, 150 characters show (-10).
		charsLeftText.Text = "(" + (140 - textBox.text.Length) + ")";
	}
}
