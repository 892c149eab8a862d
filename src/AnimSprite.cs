/*
 * Cycles a renderer's main texture through an array of textures at a fixed rate, so a sprite
 * animates frame by frame. Playback state is a paused flag plus a time accumulator. play, stop,
 * gotoAndPlay and gotoAndStop change that state and then call setFrame. Update advances curFrame
 * once enough time has built up, and wraps it to zero past the last texture.
 */
using UnityEngine;

// ################################################################################################
public class AnimSprite : Sprite
{
    /// <summary>
    /// Default length is two. totalFrames and the wrap in Update follow whatever length is
    /// assigned.
    /// </summary>
    public Texture2D[] frames = new Texture2D[2];
    public float fps = 15f;

    public int curFrame = 0;

	private bool paused = false;
	/// <summary>
	/// Seconds accumulated since the last frame change. It is reset to zero when playback starts,
	/// so the first step waits a full interval.
	/// </summary>
	private float counter = 0;

    public int currentFrame { get { return curFrame; } }

    public int totalFrames { get { return frames.Length; } }

    public void play()
    {
        paused = false;
        counter = 0;
        setFrame(curFrame);
    }

    public void stop()
    {
        paused = true;
    }

    public void gotoAndPlay(int frame)
    {
        counter = 0;
        paused = false;
        setFrame(frame);
    }

    public void gotoAndStop(int frame)
    {
        paused = true;
        setFrame(frame);
    }


    // ################################################################################################
    void Start() { }
    // ################################################################################################
    protected virtual void Update()
    {
        if (paused) return;

        counter += Time.deltaTime;
        // At 15 fps the interval is 1/15 ≈ 0.0667 s. Subtracting it instead of zeroing carries
        // leftover time forward: a 0.08 s delta leaves about 0.0133 s toward the next step. At
        // most one frame advances per call, however many intervals have passed.
        if (counter > 1 / fps)
        {
            counter -= 1 / fps;
            curFrame++;
            if (curFrame >= frames.Length)
                curFrame = 0;

            setFrame(curFrame);
        }        
    }

    // ################################################################################################
    // ################################################################################################
    protected void setFrame(int f)
    {
        // Out-of-range indices are pinned to the nearest end. On a two-frame array,
        // gotoAndStop(-3) shows frame 0 and gotoAndStop(99) shows frame 1. Only the displayed
        // texture changes here, not curFrame.
        f = (int)Utilites.clamp(f, 0, frames.Length-1);
        
        transform.renderer.material.SetTexture("_MainTex", frames[f]);
    }

    // ################################################################################################

}
// ################################################################################################
