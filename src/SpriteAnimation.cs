/*
 * Plays a frame animation from a texture atlas described in XML. Awake turns each sprite element
 * into a FrameInfo holding its UV scale, UV offset and a position correction. Update advances
 * curFrame at fps. setFrame applies a frame's UVs to the material and its size and offset to the
 * transform.
 */
using UnityEngine;

public class FrameInfo {
	public string name;
	public float x, y, w, h;
	public bool rotated, trimmed;
	public float oX, oY, oW, oH;
	public Vector2 scale, offset;
	public float offsetX, offsetY;
	
	public override string ToString ()
	{
		return name+";"+x+","+y+","+w+","+h;
	}
}

public class SpriteAnimation : MonoBehaviour {
	public TextAsset dataXML;
	
	public int curFrame; 
	public float fps = 15f;
	
	private Material material;
	private FrameInfo[] framesInfo;
	
	private bool paused = false;
	private float counter = 0f;
	
	public int currentFrame {
		get { return curFrame; }
	}
	public int totalFrames {
		get { return framesInfo.Length; }
	}
	
	public void play() {
		paused = false;
		counter = 0f;
		setFrame(curFrame);
	}
	public void stop() {
		paused = true;
	}
	public void gotoAndPlay(int frame) {
		counter = 0f;
		paused = false;
		setFrame(frame);
	}
	public void gotoAndStop(int frame) {
		paused = true;
		setFrame(frame);
	}
	
	void Awake () {
		material = renderer.material;
		
		XMLParser xmlParser = new XMLParser();
		XMLNode rootNode = xmlParser.Parse(dataXML.text);
		XMLNode paramNode = rootNode.GetNodeList("TextureAtlas")[0] as XMLNode;
		XMLNodeList frames = paramNode.GetNodeList("sprite");
		
		float texW = float.Parse(paramNode.GetValue ("@width"));
		float texH = float.Parse(paramNode.GetValue ("@height"));
		
		framesInfo = new FrameInfo[frames.Count];
		for (int i = 0; i < frames.Count; i++) {
			XMLNode frame = frames[i] as XMLNode;
			
			FrameInfo fi = new FrameInfo();
			framesInfo[i] = fi;
			
			fi.name = frame.GetValue("@n");
			fi.rotated = false;
			fi.trimmed = false;
			fi.x = float.Parse(frame.GetValue ("@x"));
			fi.y = float.Parse(frame.GetValue ("@y"));
			fi.w = float.Parse(frame.GetValue ("@w"));
			fi.h = float.Parse(frame.GetValue ("@h"));
			fi.oX = float.Parse(frame.GetValue ("@oX"));
			fi.oY = float.Parse(frame.GetValue ("@oY"));
			fi.oW = float.Parse(frame.GetValue ("@oW"));
			fi.oH = float.Parse(frame.GetValue ("@oH"));
			
			fi.scale = new Vector2(fi.w/texW, fi.h/texH);
			// UV v runs upward while atlas y runs downward, so the offset uses the frame's bottom
			// edge. On a 256x256 atlas, x=64, y=0, w=64, h=32 gives scale (0.25, 0.125) and offset
			// (0.25, 0.875).
			fi.offset = new Vector2(fi.x/texW, 1 - (fi.y+fi.h)/texH);
			
			// Shifts the trimmed frame to where it would sit in the untrimmed oW by oH box:
			// oW=100, w=64, oX=10 gives -50+32+10 = -8, and oH=80, h=32, oY=5 gives 40-16-5 = 19.
			fi.offsetX = -fi.oW/2+fi.w/2+fi.oX;
			fi.offsetY = fi.oH/2-fi.h/2-fi.oY;
		}
	}
	
	protected virtual void Update() {
		if (paused) return;
		
		counter += Time.deltaTime;
		
		// At most one frame advances per Update; the surplus stays in counter, so a long delay is
		// caught up over later frames. An fps of 0 makes 1/fps infinite and stops the animation.
		if (counter > 1 / fps) {
			counter -= 1 / fps;
			
			curFrame++;
			if (curFrame >= framesInfo.Length) curFrame = 0;
			
			setFrame(curFrame);
		}
	}
	
	protected void setFrame(int f) {
		if (f < 0) f = 0;
		else if (f > totalFrames-1) f = totalFrames-1;
		
		FrameInfo info = framesInfo[f];
		
		material.SetTextureOffset("_MainTex", info.offset);
		renderer.material.SetTextureScale("_MainTex", info.scale);
		
		transform.localScale = new Vector3(info.w, info.h, transform.localScale.z);
		transform.localPosition = new Vector3(info.offsetX, info.offsetY, transform.localPosition.z);
	}
}
