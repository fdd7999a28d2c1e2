using UnityEngine;

/// <summary>
/// Loading screen: mission title, a quote and the progress bar; starts the run when loading is done.
/// </summary>
public class LoadingScreenController : MonoBehaviour
{
	public UIProgressBar progressBar;
	public SpriteText titleText;
	public SpriteText quoteText;

	public void SetMission(MissionDefinition mission)
	{
		titleText.Text = mission.title;
		quoteText.Text = DriveOrDie.GetRandomQuote();
	}

	public void LoadingProgress(float progress)
	{
		progressBar.Value = progress;
	}

	public void LoadingComplete()
	{
		gameObject.SetActive(false);
		DODGameController gameController = FindObjectOfType(typeof(DODGameController)) as DODGameController;
		gameController.BeginGame();
	}
}
