using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class SettingPanel : MonoBehaviour
    {
        [SerializeField] private Button musicBtn;
        [SerializeField] private Sprite[] musicOnAndOffSprites;
        [SerializeField] private MenuSound menuSound;

        #region debug

        private bool hasSoundEffects
        {
            set
            {
                PrefManager.SetSoundEffects(value);
            }
            get
            {
                return PrefManager.IsSoundEffects();
            }
        }

        private bool hasMusic
        {
            set
            {
                PrefManager.SetMusic(value);
            }
            get
            {
                return PrefManager.IsMusic();
            }
        }

        private ControlMode controlMode
        {
            set
            {
                PrefManager.SetControlMode(value);
            }
            get
            {
                return PrefManager.GetControlMode();
            }
        }

        #endregion
        private void OnEnable() 
        {
            RefreshUIs();
        }


        public void OnClickAllAudioBtn()
        {
            OnClickMusicBtn();
            OnClickSoundEffectsBtn();
            RefreshUIs();
        }

        public void OnClickMusicBtn()
        {
            hasMusic = !hasMusic;

            if( hasMusic )
            {
				Debug.Log("StartMusic");
                if(menuSound != null) menuSound.StartMusic();

            }else
            {
				Debug.Log("StopMusic");
                if(menuSound != null) menuSound.StopMusic();
            }
        }

        public void OnClickSoundEffectsBtn()
        {
            hasSoundEffects = !hasSoundEffects;
        }

        public void OnClickControlModeBtn()
        {
            controlMode = (controlMode == ControlMode.LEFT_RIGHT) ? ControlMode.SWIP : ControlMode.LEFT_RIGHT;
        }

        private void RefreshUIs()
        {
            musicBtn.image.sprite = musicOnAndOffSprites[ hasMusic ? 0 : 1];
        }
    }
}
