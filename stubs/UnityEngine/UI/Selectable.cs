// Stand-in for the Unity engine: UnityEngine.UI.Selectable, as this project calls it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Makes this object the current EventSystem's selection.
        public void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
