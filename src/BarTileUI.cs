/*
 * Displays one bar as a tile with its icon, lock state, price and selection highlight. Assigning
 * the view model asks the product handler for the lock state and price. A click either raises the
 * selection event directly or first asks the handler to unlock the bar, raising the event only
 * when the unlock succeeds.
 */
using System;
using Model;
using UnityEngine;
using UnityEngine.UI;

public class BarTileUI : MonoBehaviour {
	#region constants
	private const float IMAGE_OPACITY_WHEN_LOCKED = 0.7f;
	#endregion
	#region SerializedVariables
	[SerializeField]
	private Image img;
	[SerializeField]
	private GameObject lockGO, priceGO;
	[SerializeField]
	private Text priceTxt;
	[SerializeField]
	private GameObject selectedEffectGO;
	#endregion
	#region variables
	private bool _locked;
	private ViewModel _viewModel;
	#endregion
	#region events
	public event Action<BarTileUI> OnSelectionComplete;
	#endregion
	#region properties
	public bool selected {
		get { return selectedEffectGO.activeSelf; }
		set { selectedEffectGO.SetActive(value); }
	}
	public bool locked {
		get { return _locked; }
		// Locked tiles show the lock and price objects and draw the icon at 0.7 alpha; unlocked
		// tiles use full alpha and hide both objects.
		set {
			_locked = value;
			lockGO.SetActive(value);
			var imgColor = img.color;
			imgColor.a = locked ? IMAGE_OPACITY_WHEN_LOCKED : 1f;
			img.color = imgColor;
			priceGO.SetActive(value);
		}
	}
	public ViewModel viewModel {
		get { return _viewModel; }
		set {
			_viewModel = value;
			locked = _viewModel.productHandler.IsItemLocked(viewModel.bar);
			img.sprite = viewModel.bar.icon;
			// Price text is written only for locked tiles, since the price object is hidden
			// otherwise.
			if (locked) {
				priceTxt.text = _viewModel.productHandler.GetPremiumItemForItem(viewModel.bar).price.ToString();
			}
		}
	}
	#endregion

	#region methods

	#region public
	public void OnClickButton() {
		if (locked) {
			// The unlock reports through a callback, so selection waits for its result; on failure
			// the tile stays locked and no event is raised.
			viewModel.productHandler.UnlockTheItem(viewModel.bar, (item, success) => {
				if (success) {
					locked = false;
					if (OnSelectionComplete != null) OnSelectionComplete(this);
				}
			});
		} else if (OnSelectionComplete != null) {
			OnSelectionComplete(this);
		}
	}
	#endregion
	#region classes
	public struct ViewModel {
		public IBar bar;
		public IProductHandler productHandler;
	}
	#endregion
	#endregion
}
