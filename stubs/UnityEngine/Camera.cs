// Stand-in for UnityEngine.Camera (orthographic maths only, nothing is drawn): screen x runs
// 0..width left to right, y 0..height bottom to top, the centre of the camera's pixel rect is the
// camera's position, and orthographicSize is half the view height in world units.
namespace UnityEngine
{
    public enum CameraClearFlags { Depth = 3 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        /// <summary>The viewport, as fractions of the screen.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.Scene())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        // world units per pixel
        float Unit { get { float h = pixelRect.height; return h == 0 ? 0 : orthographicSize * 2 / h; } }

        /// <summary>z of the result is the camera's z plus the point's z (its distance in front).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Rect r = pixelRect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - r.x - r.width / 2) * Unit, c.y + (p.y - r.y - r.height / 2) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Rect r = pixelRect;
            Vector3 c = transform.position;
            float u = Unit;
            return new Vector3(r.x + r.width / 2 + (u == 0 ? 0 : (w.x - c.x) / u), r.y + r.height / 2 + (u == 0 ? 0 : (w.y - c.y) / u), w.z - c.z);
        }

        /// <summary>A ray along +z from the near plane at the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), new Vector3(0, 0, 1));
        }
    }
}
