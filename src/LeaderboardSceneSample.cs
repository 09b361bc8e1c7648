/*
 * Shows the player's and friends' Facebook scores as rows. On enable without publish permission it
 * asks for it through an alert and adds a temporary notice text to the canvas; with permission it
 * subscribes to picture updates and requests scores, with GeneratePanels as the completion
 * callback. GeneratePanels clears the row group and clones the hidden row template once for the
 * player and once per friend. OnUserPictureUpdate then swaps in head images as they arrive,
 * finding rows by name. Temporary texts are also found by name and destroyed when the view is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardSceneSample : OGBaseScene
{
	public GameObject m_friendRowTemplate;
	public GameObject m_friendRowGroup;

	protected override void OnViewEnable()
	{
		// The template stays hidden so it never shows as a row of its own; GeneratePanels
		// activates it only while cloning.
		m_friendRowTemplate.SetActive(false);

		if( OG.Facebook.IsGetPublishPermission == false )
		{
			// The alert passes the pressed button's index to CheckPermission, which treats index 0
			// as going back and any other index as asking for publish permission.
			OGNativeHelper.Instance.ShowAlert("Leader Board",
			                              "We needs your permission to share score to friends, it will NOT post anythings in FB wall.",
			                              "cancel", "OK!", CheckPermission );

			// Built in code and given a fixed name so that OnViewDisable and GeneratePanels can
			// find and destroy it; it is placed 400 units above the canvas centre.
			GameObject noPermissionPostText = new GameObject();
			noPermissionPostText.name = "NoPushPermissionText";
			noPermissionPostText.transform.SetParent( m_canvas.transform );
			noPermissionPostText.transform.localScale = Vector3.one;
			noPermissionPostText.transform.localPosition = Vector3.zero + Vector3.up*400;
			Text noPermissionPostTextComp = noPermissionPostText.AddComponent<Text>();
			noPermissionPostTextComp.GetComponent<RectTransform>().sizeDelta = new Vector2(1280,400);
			noPermissionPostTextComp.text = "Login successful, but no push permission";
			noPermissionPostTextComp.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			noPermissionPostTextComp.color = Color.black;
			noPermissionPostTextComp.fontSize = 80;
			noPermissionPostTextComp.alignment = TextAnchor.MiddleCenter;

		}
		else
		{
			// Removing before adding keeps a single subscription even when OnViewEnable runs
			// again, as it does after permission is granted.
			OG.Facebook.onUserPictureUpdate -= OnUserPictureUpdate;
			OG.Facebook.onUserPictureUpdate += OnUserPictureUpdate;
			// Assignment replaces any earlier completion callback rather than adding another.
			OG.Facebook.onScoreGetMeAndFriendsCompleteDelegate = this.GeneratePanels;
			OG.Facebook.ScoreGetMeAndFriends();

		}
	}

	protected override void OnViewDisable()
	{
		// Either temporary text may be absent; the no-friend text exists only when the friend list
		// was null or empty.
		if( m_canvas != null && m_canvas.transform.childCount > 0 )
		{
			Transform noPushPermissionText 	= m_canvas.transform.FindChild("NoPushPermissionText");
			if( noPushPermissionText != null && noPushPermissionText.gameObject != null )
			{
				Destroy(noPushPermissionText.gameObject);
			}
			
			Transform noFriendText 			= m_canvas.transform.FindChild("NoFriendText");
			if( noFriendText != null && noFriendText.gameObject != null )
			{
				Destroy(noFriendText.gameObject);
			}
		}
	}

	/// <summary>
	/// Also the exit path when the permission alert is declined or permission is still not granted.
	/// </summary>
	public void OnBackButtonClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToHomeScene();
	}

	/// <summary>
	/// Rebuilds every row from the data cached in OG.Facebook.Db each time scores arrive.
	/// </summary>
	private void GeneratePanels(bool isSuccess)
	{
		// Clears rows from earlier calls so they do not pile up.
		DestroyInstantiate(m_friendRowGroup.transform);
		
		// IMPORTANT!! First show the row template, and hide it again after the rows are instantiated.
		m_friendRowTemplate.SetActive(true);
		
		// Instantiate me to panel
		FriendRowTemplate meScorePanel = ((GameObject)Instantiate(m_friendRowTemplate, m_friendRowTemplate.transform.position, Quaternion.identity)).GetComponent<FriendRowTemplate>();
		// SetParent keeps world position by default, so the scale is reset to one to undo any
		// scaling picked up under the new parent.
		meScorePanel.transform.SetParent( m_friendRowGroup.transform );
		meScorePanel.transform.localScale = Vector3.one;
		
		meScorePanel.name = "meScorePanel";
		
		meScorePanel.m_NameText.text 	= OG.Facebook.Db.me.name;
		meScorePanel.m_ScoreText.text 	= OG.Facebook.Db.me.score + " pts";
		
		// A null picture leaves the template's image in place.
		Sprite userPicture = OG.Facebook.GetSpriteOfUserPicture(OG.Facebook.Db.me.id);
		if( userPicture != null )
		{
			meScorePanel.m_FbHeadImage.sprite = userPicture;
		}
		
		// Instantiate friends to panel
		
		if( OG.Facebook.Db.friends != null )
		{
			OG.Facebook.Db.friends.Sort( 
			                            delegate( FacebookUser x, FacebookUser y ) { return x.id.CompareTo( y.id ); });
			
			// This second in-place sort decides the final order, ascending by score, and it
			// reorders the shared Db list.
			OG.Facebook.Db.friends.Sort( 
			                            delegate( FacebookUser x, FacebookUser y ) { return x.score.CompareTo( y.score ); });
			
			for( int i = 0; i < OG.Facebook.Db.friends.Count; ++i )
			{
				FriendRowTemplate scorePanel = ((GameObject)Instantiate(m_friendRowTemplate, m_friendRowTemplate.transform.position, Quaternion.identity)).GetComponent<FriendRowTemplate>();
				scorePanel.transform.SetParent( m_friendRowGroup.transform );
				scorePanel.transform.localScale = Vector3.one;
				// The offset grows as i shrinks: with 3 friends, i=0 moves (3-0+0.5)*280 = 980
				// units down and i=2 moves 420, so the highest score sits nearest the player's
				// row.
				scorePanel.transform.localPosition = scorePanel.transform.localPosition + (OG.Facebook.Db.friends.Count - i + .5f) * 280 *Vector3.down;
				
				// The friend id in this name is what OnUserPictureUpdate matches against.
				scorePanel.name = "friendScorePanel_" + OG.Facebook.Db.friends[i].id;
				
				scorePanel.m_NameText.text 	 = OG.Facebook.Db.friends[i].name;
				scorePanel.m_ScoreText.text  = OG.Facebook.Db.friends[i].score + " pts";
				Sprite scoreUserPicture = OG.Facebook.GetSpriteOfUserPicture(OG.Facebook.Db.friends[i].id);
				if( scoreUserPicture != null )
				{
					scorePanel.m_FbHeadImage.sprite = scoreUserPicture;
				}
			}
		}
		
		
		// Scores arrived, so any notice left from an earlier enable without permission is removed.
		Transform noPushPermissionText 	= m_canvas.transform.FindChild("NoPushPermissionText");
		if( noPushPermissionText != null && noPushPermissionText.gameObject != null )
		{
			Destroy(noPushPermissionText.gameObject);
		}


		// Null and empty lists both get the no-friend text, which OnViewDisable later destroys by
		// name.
		if( OG.Facebook.Db.friends == null || OG.Facebook.Db.friends.Count == 0 )
		{
			GameObject noFriendText = new GameObject();
			noFriendText.name = "NoFriendText";
			noFriendText.transform.SetParent( m_canvas.transform );
			noFriendText.transform.localScale = Vector3.one;
			noFriendText.transform.localPosition = Vector3.zero + Vector3.up*400;
			Text noFriendTextComp = noFriendText.AddComponent<Text>();
			noFriendTextComp.GetComponent<RectTransform>().sizeDelta = new Vector2(1280,400);
			noFriendTextComp.text = "Login successful, but no friends";
			noFriendTextComp.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			noFriendTextComp.color = Color.black;
			noFriendTextComp.fontSize = 80;
			noFriendTextComp.alignment = TextAnchor.MiddleCenter;
		}
		
		// Hidden again only after all rows exist, since each clone copies the template's active
		// state when it is instantiated.
		m_friendRowTemplate.SetActive(false);
	}

	/// <summary>
	/// Matches only rows named "friendScorePanel_" plus the given id and stops at the first match.
	/// </summary>
	private void OnUserPictureUpdate( string userId )
	{
		FriendRowTemplate[] allFriendRows = m_friendRowGroup.GetComponentsInChildren<FriendRowTemplate>();
		if( allFriendRows != null && allFriendRows.Length > 0 )
		{
			foreach( FriendRowTemplate friendRow in allFriendRows )
			{
				if( friendRow.name == "friendScorePanel_" + userId )
				{
					Sprite scoreUserPicture = OG.Facebook.GetSpriteOfUserPicture(userId);
					if( scoreUserPicture != null )
					{
						friendRow.m_FbHeadImage.sprite = scoreUserPicture;
					}
					break;
				}
			}
		}
	}


	/// <summary>
	/// Index 0 goes back home; any other index starts a publish-permission login handled by
	/// OnPublishPermissionLoginCompleteDelegate.
	/// </summary>
	private void CheckPermission( int buttonIndex )
	{
		if( buttonIndex == 0 )
		{
			this.OnBackButtonClick();
		}
		else
		{
			OG.Facebook.onPublishPermissionLoginCompleteDelegate = this.OnPublishPermissionLoginCompleteDelegate;
			OG.Facebook.PublishPermissionLogin();
		}
	}

	/// <summary>
	/// On success OnViewEnable runs again and now takes the branch that requests scores; otherwise
	/// the view returns home.
	/// </summary>
	private void OnPublishPermissionLoginCompleteDelegate()
	{
		if( OG.Facebook.IsGetPublishPermission == false )
		{
			this.OnBackButtonClick();
		}
		else
		{
			OnViewEnable();
		}
	}

	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the children are still present while this
	/// loop walks them.
	/// </summary>
	private void DestroyInstantiate( Transform instantiateRoot )
	{
		foreach(Transform child in instantiateRoot)
		{
			Destroy(child.gameObject);
		}
	}
}
