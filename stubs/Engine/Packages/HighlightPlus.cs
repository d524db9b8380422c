// Stand-in for the HighlightPlus package: the highlight effect keeps whether it is highlighted and draws nothing.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
        public bool highlighted { get; private set; }
        public void SetHighlighted(bool state) { highlighted = state; }
    }
}
