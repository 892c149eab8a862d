// Stand-in for UnityEngine.Resources: loads an asset from a file named NAME.* under the program's
// Resources folder: a Texture2D for an image (or when one is asked for), else a TextAsset.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string want = Path.GetFileName(path);
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == want);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
            if (image || typeof(Texture).IsAssignableFrom(systemTypeInstance))
                return systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) ? Image(File.ReadAllBytes(file), want) : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            byte[] bytes = File.ReadAllBytes(file);
            return new TextAsset(System.Text.Encoding.UTF8.GetString(bytes), bytes) { name = want };
        }

        /// <summary>A texture named after the file, sized from a PNG header (0 x 0 for other files).</summary>
        static Texture2D Image(byte[] b, string name)
        {
            bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
            int w = png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 0;
            int h = png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 0;
            return new Texture2D(w, h) { name = name };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }
}
