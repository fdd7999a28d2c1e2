/*
 * Drives both the game-over and the pause overlay on this object's camera. ShowGameOver and
 * ShowPaused choose which objects are active and set paused. While showGUI is on, Update recolours
 * those objects with guiAlpha each frame. It also raycasts clicks on guiLayer and sends "Click" to
 * the hit object, whose handlers end up in the *_Pressed methods. Pausing nearly freezes time and
 * stores the previous scale, which Disable and Continue_Pressed restore.
 */
using UnityEngine;

public class GameOverGUI_Drank : MonoBehaviour {
	public bool showGUI, paused;
	public float guiAlpha;
	
	public GameObject gameController;
	
	public GameObject pausedTexture, gameOverTexture, playAgainButton, continueButton, mainMenuButton, achievementButton, postButton, blankbuttonButton, finalScoreObjects, buyAlbumObjects, highScoreBadge;
	public TextMesh finalDistanceText;
	public Material textMaterial;
	
	public LayerMask guiLayer = -1;
	
	float score;
	/// <summary>
	/// Written only by ShowPaused; if Disable runs before any pause, timeScale is set to this
	/// field's default of zero.
	/// </summary>
	float oldTimeScale;
	
	void ShowGameOver(float finalDistance)
	{	
		print("Showing Game Over");
		
		paused = false;
		camera.enabled = true;
		showGUI = true;
		
		//calculate score
		score = GlobalScore.Score;
		
		finalDistanceText.text = finalDistance.ToString();
		
		//check for high score
		int previousHighScore = PlayerPrefs.GetInt("PlayerHighScore");
		// PlayerPrefs.GetInt returns 0 when nothing is saved, so the first positive score always
		// becomes the best.
		if((int)score > previousHighScore)
		{		
			Debug.Log("Saving High Score: " + (int)score);		
			
			// Stored truncated to int, so 99.7 against a best of 99 is no new best.
			PlayerPrefs.SetInt("PlayerHighScore", (int)score);	
			
			highScoreBadge.SetActive(true);
			// Reported only when the saved best is beaten.
			AchievementManager.ReportScore((int)score);
		}
		
		 
		finalScoreObjects.SetActive(true);
		buyAlbumObjects.SetActive(true);
		gameOverTexture.SetActive(true);
		pausedTexture.SetActive(false);
		playAgainButton.SetActive(true);
		postButton.SetActive(true);
		continueButton.SetActive(false);
		
		
		animation.Play("GameOverGUIShow");
	}
	void ShowPaused()
	{
		print("Showing Paused");
		
		paused = true;
		camera.enabled = true;
		showGUI = true;
		
		gameOverTexture.SetActive(false);
		pausedTexture.SetActive(true);
		playAgainButton.SetActive(false);
		postButton.SetActive(false);
		continueButton.SetActive(true);
		finalScoreObjects.SetActive(false);
		
		buyAlbumObjects.SetActive(true);
		
		// Reset makes every overlay transparent. Setting guiAlpha to 1 next brings the paused
		// objects back to full alpha in the next Update. Objects used only for game over, such as
		// gameOverTexture, stay hidden.
		Reset();
		
		guiAlpha = 1.0f;
		oldTimeScale = Time.timeScale;
		// Kept just above zero rather than zero. It is also below the 0.1 threshold MusicPlayer
		// uses to skip its fade animations while paused.
		Time.timeScale = 0.00001f;
	}
	
	void Disable()
	{
		camera.enabled= false;
		showGUI = false;
		
		Time.timeScale = oldTimeScale;
	}
	
	void Reset()
	{
		// Mid grey with zero alpha, the same tint Update uses apart from alpha.
		Color clearColor = new Color(0.5f,0.5f,0.5f,0);
		
		if(pausedTexture)
			pausedTexture.renderer.material.color = clearColor;
		if(gameOverTexture)
			gameOverTexture.renderer.material.color = clearColor;
		if(playAgainButton)
			playAgainButton.renderer.material.color = clearColor;
		if(continueButton)
			continueButton.renderer.material.color = clearColor;
		if(mainMenuButton)
			mainMenuButton.renderer.material.color = clearColor;
		if(achievementButton)
			achievementButton.renderer.material.color = clearColor;
		if(postButton)
			postButton.renderer.material.color = clearColor;
		if(blankbuttonButton)
			blankbuttonButton.renderer.material.color = clearColor;
		
		if(textMaterial)
			textMaterial.color = clearColor;
		
	}

	void Update () 
	{
		if(!showGUI)
			return;
		
		// Every recoloured object shares guiAlpha, so changing that one value fades the whole
		// overlay together.
		Color currentColor = new Color(0.5f,0.5f,0.5f,guiAlpha);
		
		if(!paused)
		{
			if(gameOverTexture)
				gameOverTexture.renderer.material.color = currentColor;
			if(playAgainButton)
				playAgainButton.renderer.material.color = currentColor;
			if(highScoreBadge)
				highScoreBadge.renderer.material.color = currentColor;
			if(postButton)
				postButton.renderer.material.color = currentColor;
			
			
			if(textMaterial)
				textMaterial.color = new Color(0f,1f,0f,guiAlpha);
		}
		else
		{
			if(pausedTexture)
				pausedTexture.renderer.material.color = currentColor;
			if(continueButton)
				continueButton.renderer.material.color = currentColor;
			if(blankbuttonButton)
				blankbuttonButton.renderer.material.color = currentColor;
		}
		
		if(mainMenuButton)
			mainMenuButton.renderer.material.color = currentColor;
		if(achievementButton)
			achievementButton.renderer.material.color = currentColor;
		
		
		
		//create a ray cast and set it to the mouses cursor position in game
		RaycastHit hit;
		// Only colliders on guiLayer within 100 units of this camera count; the hit object may
		// ignore the Click message.
		if (ClickHandler.isClicking() && Physics.Raycast(camera.ScreenPointToRay(ClickHandler.Position3()), out hit, 100, guiLayer))
		{
			
			if(hit.transform.gameObject)
			{
				hit.transform.gameObject.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
			}
		}	
			
		
	}
	
	//Button Presses
	
	public void PlayAgain_Pressed()
	{
		Application.LoadLevel(1);
		
	}
	
	public void Continue_Pressed()
	{
		
		buyAlbumObjects.SetActive(false);
		
		// Unlike Disable, this leaves showGUI and the camera on and only restores the time scale.
		gameController.SendMessage("ShowGUI");
		
		animation.Play("GameOverGUIDismiss");
		
		Time.timeScale = oldTimeScale;
		
	}
	
	public void MainMenu_Pressed()
	{
		animation.Play("GameOverGUIDismiss");
		// Scene 0 loads while the dismiss animation plays, at full speed.
		Time.timeScale = 1.0f;
		Application.LoadLevelAsync(0);
		
	}
	
	public void Achievements_Pressed()
	{
		// When unauthenticated, it starts authentication and asks for achievements straight away
		// without waiting for it to finish.
		if(GameCenterBinding.isPlayerAuthenticated())
			GameCenterBinding.showAchievements();
		else 
		{
			GameCenterBinding.authenticateLocalPlayer();
			GameCenterBinding.showAchievements();
		}
	}
	
	public void Facebook_Pressed()
	{
	}
}
