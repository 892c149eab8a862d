/*
 * Draws a screen-space button as a textured quad seen by the shared AUI camera, and turns mouse
 * presses on it into messages for a receiver object. Start builds the quad, material and box
 * collider from pixel sizes and places it by anchor. Update then raycasts the mouse against that
 * collider every frame and swaps textures on press, release and leaving. The press flag ties a
 * release to an earlier press, so released_func_ fires only when the press started on this button.
 */
using System;
using UnityEngine;

public class AUIButtonCmp : MonoBehaviour
{
    /// <summary>
    /// Picks the screen corner that pos_x_ and pos_y_ are measured from, in pixels, toward the
    /// button's nearest edges.
    /// </summary>
    public enum AButtonAnchor
    {
        TOP_LEFT = 0,
        BOTTOM_LEFT,
        TOP_RIGHT,
        BOTTOM_RIGHT
    }

    public AButtonAnchor anchor_ = AButtonAnchor.TOP_LEFT;
    public Texture tex_normal_;
    public Texture tex_pressed_;

    public float pos_x_ = 0;
    public float pos_y_ = 0;
    public float width_ = 0;
    public float height_ = 0;

    /// <summary>
    /// Gets pressed_func_ and released_func_ through SendMessage; Start falls back to this object
    /// when unset, and an empty name sends nothing.
    /// </summary>
    public GameObject receiver_ = null;
    public string pressed_func_ = "";
    public string released_func_ = "";

    public string layer_ = "";

    bool btn_pressed_ = false;

    // intialize button box 
    void Start()
    {
        if (receiver_ == null)
        {
            receiver_ = gameObject;
        }

        if (!String.IsNullOrEmpty(layer_))
        {
            gameObject.layer = LayerMask.NameToLayer(layer_);
        }

        MeshFilter mesh_filter = gameObject.AddComponent<MeshFilter>();
        MeshRenderer mesh_renderer = gameObject.AddComponent<MeshRenderer>();
        mesh_renderer.castShadows = false;
        mesh_renderer.receiveShadows = false;

        // The first AUI button to start decides the shared camera's layer and culling mask; later
        // layer_ values only change this object's own layer.
        Camera cur_camera = AUI.get_camera(layer_);
        
        Mesh new_mesh = new Mesh();

        // create triangles meshes
        Vector3 world_start = cur_camera.ScreenToWorldPoint(new Vector3(0, 0));
        // Pixel sizes become world units by projecting two screen points: with orthographicSize 1
        // the view is 2 units tall, so on a 600-pixel-high screen a 60-pixel button is 0.2 units
        // tall.
        Vector3 world_end = cur_camera.ScreenToWorldPoint(new Vector3(width_, height_));
        float width = world_end.x - world_start.x;
        float height = world_end.y - world_start.y;
        // The quad grows from the object's origin, so the transform position is the button's
        // bottom-left corner.
        new_mesh.vertices = new Vector3[]
        {
            new Vector3(0, 0),
            new Vector3(0, height),
            new Vector3(width, height),
            new Vector3(width, 0),
        };
        Vector2[] uvs = new Vector2[new_mesh.vertices.Length];
        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(0, 1);
        uvs[2] = new Vector2(1, 1);
        uvs[3] = new Vector2(1, 0);

        new_mesh.uv = uvs;
        new_mesh.triangles = new int[]{0, 1, 2, 2, 3, 0};

        new_mesh.RecalculateNormals();

        gameObject.GetComponent<MeshFilter>().mesh = new_mesh;

        // create the mesh materiale
        Material material = new Material(@"Shader ""AUITexture""                         
{                                             
  Properties                                  
  {                                           
      _MainTex (""Texture"", 2D) = """"       
  }                                           
  SubShader                                   
  {                                           
      ZWrite Off Cull Off Fog { Mode Off }    
      Blend SrcAlpha OneMinusSrcAlpha         
      Pass                                    
      {                                       
          SetTexture [_MainTex]               
      }                                       
  }                                           
}");
        material.mainTexture = tex_normal_;
        mesh_renderer.material = material;

        BoxCollider collider = gameObject.AddComponent<BoxCollider>();
        // The collider covers the quad with zero depth, offset 0.1 along z.
        collider.center = new Vector3(width * 0.5f, height * 0.5f, 0.1f);
        collider.size = new Vector3(width, height, 0);

        switch (anchor_)
        {
            case AButtonAnchor.TOP_LEFT:
                {
                    // Screen y starts at the bottom, so top anchors subtract: with pixelHeight
                    // 600, pos_y_ 10 and height_ 50 the corner lands at y 540 and the top edge
                    // sits 10 pixels below the screen top.
                    gameObject.transform.position = cur_camera.ScreenToWorldPoint(new Vector3(pos_x_, cur_camera.pixelHeight - pos_y_ - height_));
                }
                break;

            case AButtonAnchor.BOTTOM_LEFT:
                {
                    gameObject.transform.position = cur_camera.ScreenToWorldPoint(new Vector3(pos_x_, pos_y_));
                }
                break;

            case AButtonAnchor.TOP_RIGHT:
                {
                    gameObject.transform.position = cur_camera.ScreenToWorldPoint(new Vector3(cur_camera.pixelWidth - pos_x_ - width_,
                        cur_camera.pixelHeight - pos_y_ - height_));
                }
                break;

            case AButtonAnchor.BOTTOM_RIGHT:
                {
                    gameObject.transform.position = cur_camera.ScreenToWorldPoint(new Vector3(cur_camera.pixelWidth - pos_x_ - width_, pos_y_));
                }
                break;
        }
    }
    
    void Update()
    {
        // The ray comes from the shared camera and tests only this collider, up to 10 units, so
        // objects in front do not block it.
        RaycastHit hitInfo;
        // check if press or release
        if (collider.Raycast(AUI.get_camera().ScreenPointToRay(Input.mousePosition), out hitInfo, 10.0f))
        {
            if (Input.GetMouseButtonDown(0))
            {
                btn_pressed_ = true;
                pressButton();
            }
            else
            {
                // A release over the button fires only if the press started here, so dragging onto
                // the button and letting go does nothing.
                if (Input.GetMouseButtonUp(0) && btn_pressed_)
                {
                    btn_pressed_ = false;
                    releaseButton();
                }
            }
        } else
        {
            // Leaving while pressed restores the texture but keeps btn_pressed_ until the release, so
            // a release back over the button still fires and one outside ends the press.
            if (btn_pressed_)
            {
                cancelButton();
                if (Input.GetMouseButtonUp(0))
                {
                    btn_pressed_ = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Shows the pressed texture and notifies the receiver; releaseButton does the same with the
    /// normal texture, and cancelButton only restores the texture.
    /// </summary>
    void pressButton()
    {
        renderer.material.mainTexture = tex_pressed_;
        if ((receiver_ != null) &&  (!String.IsNullOrEmpty(pressed_func_)))
        {
            receiver_.SendMessage(pressed_func_);
        }
    }

    void releaseButton()
    {
        renderer.material.mainTexture = tex_normal_;
        if ((receiver_ != null) && (!String.IsNullOrEmpty(released_func_)))
        {
            receiver_.SendMessage(released_func_);
        }
    }

    void cancelButton()
    {
        renderer.material.mainTexture = tex_normal_;
    }
}
