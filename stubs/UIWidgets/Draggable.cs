// Stand-in for the New UI Widgets asset: UIWidgets.Draggable, as this project calls it.
using UnityEngine;

namespace UIWidgets
{
    public class Draggable : MonoBehaviour
    {
    }
}
