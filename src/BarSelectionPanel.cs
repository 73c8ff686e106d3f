/*
 * Builds the list of bar tiles from the resource manager's bars and keeps one tile marked as the
 * selected bar. Init builds the tiles at once when resources are ready, or defers the same work
 * until they are. Each tile reports clicks through its selection event, and the panel then moves
 * the highlight and saves the choice. The selected id is never cached: every read and write goes
 * to the stored preference.
 */
using Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarSelectionPanel : MonoBehaviour, IInitializable, IShowHideable {

	#region serializedVariables
	[SerializeField]
	private BarTileUI barTilePrefab;
	[SerializeField]
	private RectTransform contentPanel;
	#endregion
	#region variables
	/// <summary>
	/// Tile pool, index-aligned with the bar list given to SetUpBars; it only grows.
	/// </summary>
	private readonly List<BarTileUI> barTileUis = new List<BarTileUI>();
	private static LateCall.Condition db;

	private readonly IProductHandler productHandler = new ProductHandler();
	#endregion

	#region properties
	public bool inilized { get; private set; }
	public bool showing {
		get { return gameObject.activeSelf; }
		private set { gameObject.SetActive(value); }
	}
	private string selectedId {
		get { return PrefManager.GetSelectedBar(); }
		set { PrefManager.SetSelectedBar(value); }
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
		// Init is public and is also called from Awake; the flag makes repeat calls do nothing.
		if (inilized) return;

		if (ResourceManager.Inilized) {
			SetUpBars(ResourceManager.bars);
			inilized = true;
		} else {
			// Polls until the resource manager reports ready; the flag stays false until then.
			LateCall.Create().Call(() => ResourceManager.Inilized, () => {
				SetUpBars(ResourceManager.bars);
				inilized = true;
			});
		}
	}
	void SetUpBars(IEnumerable<IBar> bars) {
		var barsList = new List<IBar>(bars);
		// Adds tiles until there is one per bar, so 5 bars and 3 tiles create 2 more; surplus
		// tiles from a longer earlier list are left untouched.
		while (barsList.Count > barTileUis.Count) {
			var newBarTileUi = Instantiate(barTilePrefab);
			newBarTileUi.transform.SetParent(contentPanel);
			newBarTileUi.transform.localScale = Vector3.one;
			barTileUis.Add(newBarTileUi);
		}
		for (int i = 0; i < barsList.Count; i++) {
			var tileUi = barTileUis[i];
			tileUi.viewModel = new BarTileUI.ViewModel() {
				bar = barsList[i],
				productHandler = productHandler
			};
			tileUi.selected = barsList[i].id == selectedId;
			tileUi.OnSelectionComplete += OnBarSelectionComplete;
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
	void OnBarSelectionComplete(BarTileUI barTileUi) {
		// Clicking the bar that is already selected changes nothing.
		if (selectedId == barTileUi.viewModel.bar.id) return;

		GetBarTileUIForId(selectedId).selected = false;
		barTileUi.selected = true;
		selectedId = barTileUi.viewModel.bar.id;
	}
	BarTileUI GetBarTileUIForId(string id) {
		return barTileUis.Find(b => b.viewModel.bar.id == id);
	}
	#endregion
	#endregion
}
