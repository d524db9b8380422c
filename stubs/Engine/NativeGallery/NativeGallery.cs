// Stand-in for the NativeGallery plugin (the device's photo gallery): the picker picks no image, as if the
// user cancelled, unless a test has handed it a path; loading reads the file's bytes into a Texture2D.
using System.IO;

namespace NativeGalleryNamespace
{
    public static class NativeGallery
    {
        public delegate void MediaPickCallback(string path);

        static string nextPick;

        // Test hook: the next pick returns this path. Nothing in the app calls it.
        public static void PickNextImageForTests(string path) => nextPick = path;

        public static void GetImageFromGallery(MediaPickCallback callback)
        {
            var path = nextPick;
            nextPick = null;
            callback?.Invoke(path);
        }

        // The texture of the image file, or null when the file is missing or holds nothing.
        public static UnityEngine.Texture2D LoadImageAtPath(string imagePath, int maxSize, bool markTextureNonReadable)
        {
            if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath)) return null;
            var texture = new UnityEngine.Texture2D { name = Path.GetFileNameWithoutExtension(imagePath) };
            return texture.LoadImage(File.ReadAllBytes(imagePath)) ? texture : null;
        }
    }
}
