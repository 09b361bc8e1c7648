/*
 * Holds the head image, name and score text of one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRowTemplate : MonoBehaviour {

	public Image 	m_FbHeadImage;
	public Text 	m_NameText;
	public Text 	m_ScoreText;
}
