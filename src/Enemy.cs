/*
 * A grid enemy whose hit, die and Update methods drive its lives, state and sprite animations. hit
 * only acts in state 0. die sets state 1 and pays score to the hero, and Update then hands the
 * enemy to game.removeEnemy near the end of the death animation.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public int type = 1;
	public int state = 0;
	public int lives = 1;
	public Game game;
	public int row;
	public int col;
	private Transform animCurrent;
	public Transform[] animations;
	public int animInd = 0;
	public GameObject Hero;
	public int score;
	/// <summary>
	/// Scales the idle animation's fps.
	/// </summary>
	private float idleFpsScale = 3.5f;
	
	void Start () {
		Hero = game.hero;
		if(type == 2) {
			lives = 2;
		}
		animCurrent = animations[0];
		SpriteAnimation anim = animCurrent.GetComponent<SpriteAnimation>();
		anim.curFrame = Random.Range(0, anim.totalFrames);
		// Random.Range with ints excludes the upper bound, so fps is 3, 4 or 5 times 3.5, giving
		// 10.5, 14 or 17.5.
		anim.fps = Random.Range(3, 6)*idleFpsScale;
	}
	
	public void setAnim(int ind) {
		// animCurrent must already have been set by Start, so setAnim cannot run before it.
		animCurrent.renderer.enabled = false;
		animInd = ind;
		animCurrent = animations[ind];
		animCurrent.renderer.enabled = true;
		SpriteAnimation anim = animCurrent.GetComponent<SpriteAnimation>();
		
		anim.curFrame = 0;
	}
	
	void Update () {
		SpriteAnimation anim = animCurrent.GetComponent<SpriteAnimation>();
		if(type == 2) {
			if (lives == 1) {
				if(anim.currentFrame == anim.totalFrames-2) {
					Game.checkGameEnd = true;
				}
			}
		}
		if(state == 2) {
			if(anim.currentFrame == anim.totalFrames-2) {
				setAnim(0);
				animCurrent.renderer.enabled = false;
			}
		}
		if(animInd == 2) {
			if(anim.currentFrame == anim.totalFrames-2) {
				state = 0;
				setAnim(3);
			}
		}
		if(state == 1) {
			if(anim.currentFrame == anim.totalFrames-2) {
				game.removeEnemy(this);
			}
		}
	}
		
	public void hit() {
		if(state != 0)
			return;
		// A type 2 enemy's first hit plays animation 4 instead of dying, and lives still drops to
		// 1 below.
		if(type == 2 && lives == 2) {
			state = 2;
			setAnim(4);
			Vector3 pos = transform.position;
			pos.z = -3;
			transform.position = pos;
		}
		lives--;
		if(lives == 0) {
			die();
		}
		if(type == 1) {
			game.musicSource.PlayOneShot(game.snd_trolDie);
		}
		else if(type == 2) {
			game.musicSource.PlayOneShot(game.snd_diabloDie);
		}
		else if(type == 3) {
			game.musicSource.PlayOneShot(game.snd_dementrDie);
		}
	}
	public void die() {
		game.enemiesDead++;
		state = 1;
		setAnim(1);
		Vector3 pos = transform.position;
		pos.z = -6;
		transform.position = pos;
		// Score is multiplied by the combo, so score 100 with comboCounter 3 adds 300.
		Hero.GetComponent<score>().Score += score * game.comboCounter;
		if(game.comboCounter > 1) {
			game.showComboText(game.comboCounter, transform.position);
		}
		
	}
}
