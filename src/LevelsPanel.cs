using UnityEngine;
using UnityEngine.UI;
using Levels;
using System;

public class LevelsPanel : MonoBehaviour 
{
    [SerializeField] private LevelTileUI _levelButtonPrefab;
	[SerializeField] private GameObject _levelGrid;

    private LevelList _levelList{ get { return ResourceManager.levelList;}}

    public void Show(Action OnFinished = null)
    {
        gameObject.SetActive(true);
		if (OnFinished != null) OnFinished ();
    }

    public void OnClickBackButton()
    {
        Hide();
    }

	public void Hide(Action OnFinished = null)
	{
        gameObject.SetActive(false);
        if (OnFinished != null) OnFinished ();
	}

	public void OnEnable()
	{
        LoadLevelGrid();
	}

	public void OnDisable()
	{
        ClearLevelGrid();
	}

    void LoadLevelGrid()
    {
        if (_levelList != null) 
        {
            for (int levelCount = 0; levelCount < _levelList.m_Details.Count; ++ levelCount) 
            {
				LevelTileUI button = Instantiate (_levelButtonPrefab);
				button.transform.SetParent (_levelGrid.transform, false);
                button.viewModel = new LevelTileUI.ViewModel () {level = _levelList.m_Details [levelCount]};
			}
		}
    }

    void ClearLevelGrid()
    {
		foreach (Transform child in _levelGrid.transform)
		{
			Destroy (child.gameObject);
		}
    }
}
