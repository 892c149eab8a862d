// Stand-in for UnityEngine.Resources: loads an asset from a file named NAME.* under the program's
// Resources folder: a Texture2D for a .png image, else a TextAsset; null when it is not of the type asked.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null) return null;
            byte[] bytes = File.ReadAllBytes(file);
            Object asset = Path.GetExtension(file) == ".png" ? new Texture2D(0, 0)
                : new TextAsset(System.Text.Encoding.UTF8.GetString(bytes), bytes);
            asset.name = path;
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }
}
