using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level in the levels grid: its name, and a lock while the level is locked.
/// </summary>
public class LevelTileUI : MonoBehaviour {
	#region SerializedVariables
	[SerializeField]
	private Text nameTxt;
	[SerializeField]
	private GameObject lockGO;
	#endregion
	#region variables
	private ViewModel _viewModel;
	#endregion
	#region properties
	private bool locked {
		get { return PrefManager.IsLevelLocked(viewModel.level.id); }
	}
	public ViewModel viewModel {
		get { return _viewModel; }
		set {
			_viewModel = value;
			nameTxt.text = viewModel.level.name;
			lockGO.SetActive(locked);
		}
	}
	#endregion
	#region methods
	public void OnClickButton() {
		if (locked) return;
		SharedUIManager.levelsPanel.Hide();
		GameManager.LoadLevelGame(viewModel.level);
	}
	#endregion
	#region classes
	public struct ViewModel {
		public Levels.LevelDetails level;
	}
	#endregion
}
