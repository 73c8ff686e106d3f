/*
 * Show activates the panel, puts up a loading text and asks GameManager for the board. When the
 * callback arrives, the text gets one numbered line per user, or an error line on failure.
 * OnFinished runs right after activation, before the board has loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the best scores kept on the server, highest first.
/// </summary>
public class LeaderBoardPanel : MonoBehaviour, IShowHideable {
	#region serializedVariables
	[SerializeField]
	private Text leadersTxt;
	#endregion
	#region properties
	public bool showing {
		get { return gameObject.activeSelf; }
		private set { gameObject.SetActive(value); }
	}
	#endregion
	#region methods
	#region public
	public void Show(bool animate = false, Action OnFinished = null) {
		showing = true;
		leadersTxt.text = "Loading...";
		GameManager.LoadLeadersBoard(OnLeadersBoardLoaded);
		if (OnFinished != null) OnFinished();
	}
	public void Hide(bool animate = false, Action OnFinished = null) {
		showing = false;
		if (OnFinished != null) OnFinished();
	}
	public void OnClickBack() {
		Hide();
	}
	#endregion
	#region private
	void OnLeadersBoardLoaded(bool success, IEnumerable<User> users) {
		if (!success) {
			leadersTxt.text = "Could not load the leaderboard.";
			return;
		}
		var board = new StringBuilder();
		int rank = 1;
		foreach (var user in users) {
			// Ranks follow the order in which users arrive. N uses the current culture with two
			// decimals; for example, name A with score 1234.5 gives "1. A 1,234.50" in English.
			board.AppendLine(string.Format("{0}. {1} {2:N}", rank++, user.name, user.score));
		}
		leadersTxt.text = board.ToString();
	}
	#endregion
	#endregion
}
