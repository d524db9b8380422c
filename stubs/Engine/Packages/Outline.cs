// Stand-in for the asset-store Outline component (the mesh outline, not uGUI's): it is switched on and off and draws nothing.
public class Outline : UnityEngine.MonoBehaviour { }
