// Stand-in for the Unity engine: UnityEngine.UI.Toggle, as this project calls it.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }
    }
}
