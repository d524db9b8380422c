// Stand-in for the asset-store Outline component (the mesh outline, not uGUI's): it is switched on and off, keeps its colour and draws nothing.
public class Outline : UnityEngine.MonoBehaviour { public UnityEngine.Color OutlineColor { get; set; } = UnityEngine.Color.white; }
