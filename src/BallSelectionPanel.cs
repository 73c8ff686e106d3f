/*
 * Builds or reuses one tile per ball from ResourceManager, gives each a view model holding its
 * ball and the one shared product handler, and marks the tile whose ball id equals the id stored
 * in PrefManager. Awake calls Init; if ResourceManager has not loaded yet, setup waits on LateCall
 * and inilized stays false until it has run. When a tile finishes a selection, the previously
 * selected tile is unmarked, the new one is marked and its id is saved.
 */
using Model;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the ball tiles in sync with the ResourceManager balls and stores which ball is selected.
/// </summary>
public class BallSelectionPanel : MonoBehaviour, IInitializable, IShowHideable {

	#region serializedVariables
	[SerializeField]
	private BallTileUI ballTilePrefab;
	[SerializeField]
	private RectTransform contentPanel;
	#endregion
	#region variables
	private readonly List<BallTileUI> ballTileUis = new List<BallTileUI>();

	private readonly IProductHandler productHandler = new ProductHandler();
	#endregion

	#region properties
	public bool inilized { get; private set; }
	public bool showing {
		get { return gameObject.activeSelf; }
		private set { gameObject.SetActive(value); }
	}
	private string selectedId {
		get { return PrefManager.GetSelectedBall(); }
		set { PrefManager.SetSelectedBall(value); }
	}
	#endregion
	#region methods
	#region mono
	void Awake() {
		Init();
	}
	#endregion
	#region public
	public void Init() {
		if (inilized) return;

		if (ResourceManager.Inilized) {
			SetUpBalls(ResourceManager.balls);
			inilized = true;
		} else {
			LateCall.Create().Call(() => ResourceManager.Inilized, () => {
				SetUpBalls(ResourceManager.balls);
				inilized = true;
			});
		}
	}
	void SetUpBalls(IEnumerable<IBall> balls) {
		var ballsList = new List<IBall>(balls);
		// Tiles are created only when there are more balls than tiles. Example: 5 balls and 3
		// tiles add 2 new tiles, while 2 balls and 3 tiles add none and leave the third tile as it
		// was.
		while (ballsList.Count > ballTileUis.Count) {
			var newBallTileUi = Instantiate(ballTilePrefab);
			newBallTileUi.transform.SetParent(contentPanel);
			newBallTileUi.transform.localScale = Vector3.one;
			ballTileUis.Add(newBallTileUi);
		}
		for (int i = 0; i < ballsList.Count; i++) {
			var tileUi = ballTileUis[i];
			tileUi.viewModel = new BallTileUI.ViewModel() {
				ball = ballsList[i],
				productHandler = productHandler
			};
			tileUi.selected = ballsList[i].id == selectedId;
			tileUi.OnSelectionComplete += OnBallSelectionComplete;
		}
	}
	public void Show(bool animate = false, Action OnFinished = null) {
		showing = true;
		if (OnFinished != null) OnFinished();
	}
	public void Hide(bool animate = false, Action OnFinished = null) {
		showing = false;
		if (OnFinished != null) OnFinished();
	}
	public void OnClickBack() {
		Hide();
	}
	void OnBallSelectionComplete(BallTileUI ballTileUi) {
		if (selectedId == ballTileUi.viewModel.ball.id) return;

		// The old tile has to be found by the stored id before that id is overwritten two lines
		// below.
		GetBallTileUIForId(selectedId).selected = false;
		ballTileUi.selected = true;
		selectedId = ballTileUi.viewModel.ball.id;
	}
	BallTileUI GetBallTileUIForId(string id) {
		return ballTileUis.Find(b => b.viewModel.ball.id == id);
	}
	#endregion
	#endregion
}
