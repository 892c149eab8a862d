/*
 * Moves the hero one grid cell toward an enemy and strikes it. moveToCell sets a target and a walk
 * animation with state 1. Update walks there and switches to an attack animation in state 2 when
 * close. It calls the enemy's hit on frame 4, and on the last frame returns to state 0 on the
 * enemy's cell.
 */
using UnityEngine;

public class Hero : MonoBehaviour {
	
	
	public int state = 0;
	public int row;
	public int col;
	public float xToMove;
	public float yToMove;
	float speed = 300;
	private Enemy enemyToDie;
	public Game game;
	private int animCurrentInd;
	private Transform animCurrent;
	public Transform[] animations;
	private int comboCounter;
	public AudioSource audioStep;
	public AudioClip sndSteps;
	
	public void moveToCell(int rowToMove, int colToMove, Enemy en, int comboCounter) {
		this.comboCounter = comboCounter;
		state = 1;
		enemyToDie = en;
		xToMove = transform.localPosition.x + (colToMove-col)*Game.CELL_SIZE;
		// Rows grow downward, so y subtracts: moving from row 2 to row 3 lowers y by one
		// CELL_SIZE.
		yToMove = transform.localPosition.y - (rowToMove-row)*Game.CELL_SIZE;
		// Row changes win over column changes. Walk animations are 1 for rightward, 2 for leftward
		// or no move, 3 for downward and 4 for upward.
		if(rowToMove-row > 0) {
			setAnim(3);
		}
		else if(rowToMove-row < 0) {
			setAnim(4);
		}
		else if(colToMove-col > 0) {
			setAnim(1);
		}
		else
			setAnim(2);
		
		audioStep.Play();
			
	}

	private void setAnim(int ind) {
		animCurrentInd = ind;
		animCurrent.renderer.enabled = false;
		animCurrent = animations[ind];
		animCurrent.renderer.enabled = true;
		AnimSprite anim = animCurrent.GetComponent<AnimSprite>();
		
		anim.curFrame = 0;
	}

	// Use this for initialization
	void Start () {
		if(MainMenu.soundEnabled == true)
			audioStep.volume = 2f;
		else
			audioStep.volume = 0;
		audioStep.Stop();
		game = Camera.mainCamera.GetComponent<Game>();
		animCurrent = animations[0];
	}
	
	// Update is called once per frame
	void Update () {
		if(state == 1) {
			Vector3 pos = transform.localPosition;
			pos.x = Mathf.MoveTowards(pos.x, xToMove, speed*Time.deltaTime);
			pos.y = Mathf.MoveTowards(pos.y, yToMove, speed*Time.deltaTime);
			transform.localPosition = pos;
			
			// The attack starts before arrival, within 150 units horizontally or 130 vertically,
			// and the hero keeps sliding toward the target in state 2.
			if((animCurrentInd == 1 || animCurrentInd == 2) && Mathf.Abs(pos.x-xToMove) < 150 || 
			   (animCurrentInd == 3 || animCurrentInd == 4) && Mathf.Abs(pos.y-yToMove) < 130) {
				audioStep.Stop();
				game.musicSource.PlayOneShot(game.snd_ydarmechom);
				state = 2;
				if(animCurrentInd == 1) {
					if(comboCounter == 1) {
						// With no combo, Random.Range(1, 4) picks 1, 2 or 3, one of three attack
						// animations for the direction. Combos use one fixed animation.
						int r = Random.Range(1, 4);
						if(r == 1) {
							setAnim(5);
						}
						else if(r == 2) {
							setAnim(13);
						}
						else if(r == 3) {
							setAnim(17);
						}
					}
					else {
						setAnim(9);
					}
				}
				else if(animCurrentInd == 2) {
					if(comboCounter == 1) {
						int r = Random.Range(1, 4);
						if(r == 1) {
							setAnim(6);
						}
						else if(r == 2){
							setAnim(16);
						}
						else if(r == 3) {
							setAnim(18);
						}
					}
					else {
						setAnim(10);
					}
				}
				else if(animCurrentInd == 3) {
					if(comboCounter == 1) {
						int r = Random.Range(1, 4);
						if(r == 1) {
							setAnim(7);
						}
						else if(r == 2) {
							setAnim(15);
						}
						else if(r == 3) {
							setAnim(19);
						}
					}
					else {
						setAnim(11);
					}
				}
				else {
					if(comboCounter == 1) {
						int r = Random.Range(1, 4);
						if(r == 1) {
							setAnim(8);					
						}
						else if(r == 2) {
							setAnim(14);
						}
						else if(r == 3) {
							setAnim(20);
						}
					}
					else {
						setAnim(12);
					}
				}
					
			}
		}
		else if(state == 2) {
			Vector3 pos = transform.localPosition;
			pos.x = Mathf.MoveTowards(pos.x, xToMove, speed*Time.deltaTime);
			pos.y = Mathf.MoveTowards(pos.y, yToMove, speed*Time.deltaTime);
			AnimSprite anim = animCurrent.GetComponent<AnimSprite>();
			// hit may be called on several frames while curFrame stays 4, and Enemy.hit ignores
			// calls once its state is no longer 0.
			if(anim.curFrame == 4) {
				enemyToDie.hit();
			}
			if(anim.curFrame == anim.frames.Length-1) {
				setAnim(0);
				state = 0;
				row = enemyToDie.row;
				col = enemyToDie.col;
				// The hero takes over the enemy's cell, which is marked 2 in the level data.
				game.lvlData[row, col] = 2;
				game.timeComboCounter = 0;
				pos.x = xToMove;
				pos.y = yToMove;
			}
			transform.localPosition = pos;
		}
	}
}
