/*
 * Checks the popup controllers on their own. Each fact builds a popup against a GUI camera with
 * Scenes, opens and closes it, and reads its text, its position against the camera centre, its
 * animations and the shared Popup1ButtonController.openPopupCount. PopupAnswers receives the ok
 * and cancel messages by method name and counts them.
 */
using UnityEngine;
using Xunit;

public class PopupAnswers : MonoBehaviour
{
	public int ok, cancel;
	void Ok() { ok++; }
	void Cancel() { cancel++; }
}

public class PopupTests : World
{
	/// <summary>
	/// The point an open popup should land on: the middle of the camera's viewport, 50 units in
	/// front of it.
	/// </summary>
	static Vector3 Centre(Camera camera)
	{
		return camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 50));
	}

	[Fact]
	public void TwitterPopupCountsCharactersAndCommitActsAsOk()
	{
		Camera camera = Scenes.GuiCamera();
		camera.transform.position = new Vector3(10, 20, -100);
		PopupTwitterController popup = Scenes.Popup<PopupTwitterController>("Tweet", camera);
		popup.charsLeftText = Scenes.Text("CharsLeft", popup.transform);
		PopupAnswers answers = new GameObject("Answers").AddComponent<PopupAnswers>();
		// Both delegates point at one object, so only the method names decide which counter rises.
		popup.okDelegate = popup.cancelDelegate = answers.gameObject;
		popup.methodToCall = "Ok";
		popup.cancelMethodToCall = "Cancel";
		Host.Frame();

		popup.Open("Tweet it", "What a drive");
		Assert.Equal(1, Popup1ButtonController.openPopupCount);
		Assert.Equal("Tweet it", popup.messageText.Text);
		// The counter shows 140 minus the text length: 'What a drive' has 12 characters, giving
		// (128), and 141 characters give (-1).
		Assert.Equal("(128)", popup.charsLeftText.Text);
		Assert.Equal(Centre(camera), popup.transform.position);
		Assert.True(popup.animation.IsPlaying("OpenPopup"));
		popup.textBox.Text = new string('x', 141);
		Assert.Equal("(-1)", popup.charsLeftText.Text);

		// Committing the text box acts as OK: it calls Ok once, drops the open count to 0 and
		// plays the dismiss clip. Once the clip ends, the popup sits off screen beyond x 500.
		popup.textBox.Commit();
		Assert.Equal(1, answers.ok);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		Assert.True(popup.animation.IsPlaying("DismissPopup"));
		Host.Run(1.1f, 1 / 30f);
		Assert.True(popup.transform.position.x > 500);

		popup.Open("Again", "");
		popup.CancelButtonPressed();
		Assert.Equal(1, answers.cancel);
		Assert.Equal(1, answers.ok);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
	}

	[Fact]
	public void QuickReopenStaysAndUnanimatedPopupClosesAtOnce()
	{
		Camera camera = Scenes.GuiCamera();
		Popup1ButtonController popup = Scenes.Popup<Popup1ButtonController>("Popup", camera);
		Host.Frame();
		popup.Open();
		// Reopening half a second into the close must leave the popup centred after the dismiss
		// would have finished.
		popup.Close();
		Host.Run(0.5f, 1 / 30f);
		popup.Open();
		Host.Run(1f, 1 / 30f);
		Assert.Equal(Centre(camera), popup.transform.position);

		// With closeOnOkPressed off, OK leaves the popup open and still counted.
		popup.closeOnOkPressed = false;
		popup.OkButtonPressed();
		Assert.Equal(1, Popup1ButtonController.openPopupCount);

		// Without animation, Close moves the popup away at once, and Open snaps the open clip to
		// its end and the popup to the centre.
		popup.animateOpenAndClose = false;
		popup.Close();
		Assert.True(popup.transform.position.x > 500);
		popup.Open();
		AnimationState open = popup.animation["OpenPopup"];
		Assert.Equal(open.length, open.time);
		Assert.Equal(Centre(camera), popup.transform.position);
	}

	[Fact]
	public void PopupFindsItsCameraByNameAndDoesNotCountAnOpenWithoutOne()
	{
		Popup2ButtonController popup = Scenes.Popup<Popup2ButtonController>("Popup", null);
		popup.guiCameraName = "GUICamera";
		Host.Frame();
		// Until a camera named by guiCameraName exists, Open neither counts the popup nor moves
		// it.
		popup.Open("No camera");
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		Assert.Equal(Vector3.zero, popup.transform.position);

		Camera camera = Scenes.GuiCamera();
		Host.Frame();
		popup.Open("Camera");
		Assert.Equal(camera, popup.guiCamera);
		Assert.Equal(Centre(camera), popup.transform.position);
		Assert.Equal(1, Popup1ButtonController.openPopupCount);
	}

	[Fact]
	public void OkCentresWithoutCancelAndResetBringsEverythingBack()
	{
		PopupTextEntryController popup = Scenes.Popup<PopupTextEntryController>("Name", Scenes.GuiCamera());
		Host.Frame();
		popup.Open("Name?", "Bob");
		Assert.Equal("Bob", popup.textBox.Text);
		// Hiding cancel centres OK at x 0. Reset brings back the text box and both buttons,
		// returns OK to x 25 and empties the text.
		popup.HideCancelButton();
		Assert.False(popup.cancelButton.gameObject.activeSelf);
		Assert.Equal(0, popup.okButton.transform.localPosition.x);
		popup.HideTextbox();
		popup.HideOkButton();

		popup.Reset();
		Assert.True(popup.textBox.gameObject.activeSelf);
		Assert.True(popup.cancelButton.gameObject.activeSelf);
		Assert.True(popup.okButton.gameObject.activeSelf);
		Assert.Equal(25, popup.okButton.transform.localPosition.x);
		Assert.Equal("", popup.textBox.Text);
	}
}
