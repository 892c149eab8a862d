using UnityEngine;

/// <summary>
/// Shows an Inneractive banner through JNI and runs a vertical bob value.
/// </summary>
public class inneractiveAdPlugin : MonoBehaviour {

  public AndroidJavaClass jc;	
  public AndroidJavaClass ia;
  public AndroidJavaObject currentActivity;
  public AndroidJavaObject iaInstance;
	
  public bool once = true;

  public float start_time = 0.1f;
  public float amplitude = 60.0f;
  public float speed = 1.0f;
  
  private Vector3 tempPosition;
  private float temp_time;
  private float delta;
  private bool flying;
  private bool rising;
  private float dy;
	
  private bool isPlaying = true;

  void Start () {	
   // The thread is attached before any Java class is used from it.
   AndroidJNI.AttachCurrentThread();
   //Get the current activity from unity player (the activity that you run this Unity player)
   jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
   currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
 
   //Request Inneractive ad from the plugin and give it you current activity and your app id string.
   ia = new AndroidJavaClass("com.inneractive.InneractiveAdPlugin");
   ia.CallStatic("requestInneractiveAd",currentActivity,"INNERACTIVE_APP_ID");
   
   //Initialize the Inneractive object to be able to call function on the object
   iaInstance = ia.CallStatic<AndroidJavaObject>("getInneractiveAdInstance");
   
   init();
  }
	
  void Update () {
	// Ad settings are applied once, on the first Update after Start.
	if(once) {
	once = false;
	 //Sets the refresh interval for the plugin (30 seconds)
	 iaInstance.Call("setRefreshInterval",30);
	               
     //Set the ad position according to x , y coordinations
     iaInstance.Call("setPosition", Screen.width/2-Screen.height/2,100);
	             
	//Set the ad type (Standart banner banner, MMA, tablet banner or text)
    //(0 - banner)
	iaInstance.Call("setAdType", 0);
	       
	//Display ad according to the given request ad parameters via JNI
    iaInstance.Call("displayAd");
	}
    // Any positive frame time makes delta positive, so MoveFlying runs every frame.
    delta+=Time.deltaTime;
	temp_time+=Time.deltaTime;

	// Restarts the motion once start_time has passed after Stop.
	if(temp_time > start_time && !isPlaying) { 
	 Play();
	}
    if(delta > 0) {
	  delta = 0;
      MoveFlying();
	}
  }

  public void Play() {
  flying = true;

  // x is half the width minus half the height; at 1280x800 this gives 240.
  tempPosition = new Vector3(Screen.width/2-Screen.height/2, 0, 0);
  dy = tempPosition.y;
  isPlaying = true;
  }

  public void Stop() {
	 flying = false;
	 isPlaying = false;
  }

  /// <summary>
  /// dy moves by speed each frame between the base y and the base plus amplitude, then turns back.
  /// </summary>
  private void MoveFlying() {
	if(flying) {
	  if(rising == true) {
	    dy = dy + speed;
	    if(dy > (tempPosition.y + amplitude)) 
	       rising = false;
	  }
	  else {
	    dy = dy - speed;
	    if(dy < tempPosition.y)
	       rising = true;
	  }
	}
  }
  
  public void init() {
 	tempPosition = new Vector3(Screen.width/2-Screen.height/2, 0, 0);
	dy = tempPosition.y;
	delta = Time.time;
	temp_time = 0;
	flying = true;
	rising = true;
	// Stop clears flying and isPlaying, so Update calls Play after start_time.
	Stop();
  }
}
