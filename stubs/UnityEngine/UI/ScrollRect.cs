// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect, as this project calls it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Stores vertical position clamped to 0..1; Unity computes it from layout.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private Scrollbar m_HorizontalScrollbar;

        private float m_VerticalNormalizedPosition;

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set { m_HorizontalScrollbar = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Math.Clamp(value, 0f, 1f); }
        }
    }
}
