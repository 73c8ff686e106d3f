using UnityEngine;

namespace MainMenu
{
    public class UIManager : MonoBehaviour
    {
        public MenuPanel menuPanel { get { return _menuPanel; } }
        public SettingPanel settingPanel { get { return _settingPanel; } }
        public static UIManager instance { get; private set; }

        [SerializeField]
        private MenuPanel _menuPanel;

        [SerializeField]
        private SettingPanel _settingPanel;

        private void Awake()
        {
            instance = this;
        }

}
}
