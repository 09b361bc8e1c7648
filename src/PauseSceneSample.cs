/*
 * Pause screen whose resume button plays the click sound and resumes the game.
 */
using UnityEngine;

public class PauseSceneSample : OGBaseScene
{
	protected override void OnViewEnable()
	{
	}

	public void OnResumeClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.ResumeGame();
	}
}
