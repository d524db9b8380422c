// Engine stand-in for Unity's UIDocument and PanelSettings: a component that shows a UXML view.
namespace UnityEngine.UIElements
{
    public class PanelSettings : ScriptableObject
    {
        public float referenceDpi = 96;
        public float scale = 1;
        public int sortingOrder;
        public RenderTexture targetTexture;
        // The function that maps screen points into the panel (for a panel drawn into a texture).
        public System.Func<Vector2, Vector2> screenToPanelSpace;
        public void SetScreenToPanelSpaceFunction(System.Func<Vector2, Vector2> screentoPanelSpaceFunction) => screenToPanelSpace = screentoPanelSpaceFunction;
    }

    public class UIDocument : MonoBehaviour
    {
        public PanelSettings panelSettings;
        public VisualTreeAsset visualTreeAsset;
        public float sortingOrder;
        VisualElement root;

        // The view is built when the document is enabled (or first asked for) and dropped when it is disabled.
        public VisualElement rootVisualElement
        {
            get
            {
                if (root == null && isActiveAndEnabled) Build();
                return root;
            }
        }

        void Build()
        {
            root = new TemplateContainer { name = gameObject.name + "-container" };
            visualTreeAsset?.CloneTree(root);
        }

        void OnEnable() { if (root == null) Build(); }
        void OnDisable() { root = null; }
    }
}
