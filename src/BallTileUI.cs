/*
 * Shows one ball as a shop tile. Assigning viewModel asks its productHandler whether the ball is
 * locked, then sets the icon and, for a locked ball, the price. A click on an unlocked tile raises
 * OnSelectionComplete at once; on a locked tile it asks the handler to unlock first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Model;

public class BallTileUI : MonoBehaviour 
{
    private const float IMAGE_OPACITY_WHEN_LOCKED = .7f;

    [SerializeField]
    private Image img;

    [SerializeField]
    private GameObject lockGO;
    private bool _locked;

    [SerializeField]
    private Text priceTxt;

    [SerializeField]
    private GameObject selectedEffectGO;

    [SerializeField]
    private AudioClip soundEffectsAtUnlock;

    public event Action<BallTileUI> OnSelectionComplete;

    private ViewModel _viewModel;

    public bool selected
    {
        get { return selectedEffectGO.activeSelf; }
        set { selectedEffectGO.SetActive(value); }
    }

    public bool locked
    {
        get { return _locked; }
        set 
        {
            _locked = value;
            lockGO.SetActive(value);

            var c = img.color;
            // Reads the new value just stored in _locked: locked tiles get 0.7 alpha, unlocked
            // ones full opacity.
            c.a = locked ? IMAGE_OPACITY_WHEN_LOCKED : 1;
            img.color = c;

            priceTxt.gameObject.SetActive(value);
        }
    }
    public ViewModel viewModel
    {
        get { return _viewModel; }
        set 
        { 
            _viewModel = value; 
            locked = _viewModel.productHandler.IsItemLocked(viewModel.ball);
            img.sprite = viewModel.ball.icon;
            // Unlocked balls get no price text; the locked setter has already hidden it.
            if (locked)
            {
                priceTxt.text = _viewModel.productHandler.GetPremiumItemForItem(viewModel.ball).price + "$";
            }

        }
    }

    public void OnClickButton()
    {
        if(locked)
        {
            viewModel.productHandler.UnlockTheItem(viewModel.ball, (item, success) =>
            {
                // Only a successful unlock clears the lock, plays the optional sound and reports
                // the selection; on failure nothing changes.
                if(success)
                {
                    locked = false;
                    if(soundEffectsAtUnlock != null)
                        AudioManager.PlayClipIfSound(soundEffectsAtUnlock);
                    if (OnSelectionComplete != null)
                        OnSelectionComplete(this);
                }
            });
        }
        else
        {
            if (OnSelectionComplete != null)
                OnSelectionComplete(this);
        }
    }


    public struct ViewModel
    {
        public IBall ball;
        public IProductHandler productHandler;
    }
}
