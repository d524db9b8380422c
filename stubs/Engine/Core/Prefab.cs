// Engine stand-in for a prefab asset: a GameObject kept out of every scene, as a prefab file is. It gets no messages,
// no scene query finds it, and Instantiate copies it into the scene.
namespace UnityEngine
{
    public static class Prefab
    {
        public static GameObject Asset(GameObject root)
        {
            foreach (var g in root.SelfAndDescendants()) GameObject.all.Remove(g);
            return root;
        }
    }
}
