/*
 * Every 0.2 seconds, turns the object speed degrees about z, wrapping back to 360 near zero.
 */
using UnityEngine;

public class time : MonoBehaviour {
	private float delta;
	public float speed=20f;
	private float angle=360;
	
	
	public void Update() {
		delta+=Time.deltaTime;
		if(delta>0.2f)
		{
		
		angle-=speed;
		transform.eulerAngles=new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angle);
		delta=0;
		if(angle<=0.5){
			angle=360;
		}
		}
	}
}
