/*
 * Slides its object at speed_ units per second toward end_pos_ or back to its Start position:
 * goForward or goBack sets the target, calcMove stores the distance left and the unit direction,
 * and Update steps the object each frame while moving_ is set.
 */
using UnityEngine;

public class AMoveMng : MonoBehaviour 
{
	public Vector3 end_pos_;
	public float speed_;
	
	private Vector3 start_pos_;
	private Vector3 direction_;
	private Vector3 target_pos_;
	private float path_;
	private bool moving_;
	
	// Use this for initialization
	void Start () 
	{
		start_pos_ = transform.position;
		moving_ = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (moving_)
		{
			Vector3 pos = transform.position;
			float dt = Time.deltaTime;
			pos = pos + direction_ * speed_ * dt;
			path_ -= (direction_ * speed_ * dt).magnitude;
			transform.position = pos;
			// The last step overshoots, so the object snaps to target_pos_: with 1 unit left,
			// speed 10 and dt 0.2 it moves 2 and path_ becomes -1.
			if (path_ < 0)
			{
				moving_ = false;
				transform.position = target_pos_;
			}
		}
	}
	
	private void goForward()
	{
		if (transform.position != end_pos_)
		{
			target_pos_ = end_pos_;
			calcMove();
			moving_ = true;
		}
	}

	private void goBack()
	{
		if (transform.position != start_pos_)
		{
			target_pos_ = start_pos_;
			calcMove();
			moving_ = true;
		}
	}
	
	private void calcMove()
	{
		path_ = (target_pos_ - transform.position).magnitude;
		direction_ = (target_pos_ - transform.position).normalized;
	}
}
