/*
 * Lazily builds one orthographic camera shared by every caller and returns that same instance
 * afterwards. The layer is applied only on the first call, so later calls with a different layer
 * get a camera set up for the first one.
 */
using System;
using UnityEngine;

public static class AUI
{
    static Camera camera_ = null;
    static GameObject camera_obj_ = null;

    public static Camera get_camera()
    {
        return get_camera(null);
    }

    public static Camera get_camera(string layer)
    {
        if (camera_ == null)
        {
            camera_obj_ = new GameObject("AUICamera");
            if (!String.IsNullOrEmpty(layer))
            {
                camera_obj_.layer = LayerMask.NameToLayer(layer);
            }
            camera_= camera_obj_.AddComponent<Camera>();
            camera_.orthographic = true;
            camera_.orthographicSize = 1;
            camera_.clearFlags = CameraClearFlags.Depth;
            // Near plane -1 and far plane 1 keep objects at z 0 inside the view.
            camera_.nearClipPlane = -1;
            camera_.farClipPlane = 1;
            camera_.transform.position = new Vector3(300, 300, 0);
            //culling mask
            if (!String.IsNullOrEmpty(layer))
            {
                camera_.cullingMask = 1 << LayerMask.NameToLayer(layer);
            }
        }
        return camera_;
    }
}
