/*
 * Replays a scripted list of row,col steps for the current level. Whenever the hero is idle, it
 * asks game.CheckMove to move onto that cell's enemy, and advances only when the move is accepted.
 */
using UnityEngine;

public class HeroAI : MonoBehaviour {
	
	private Game game;
	private Hero hero;
	string[] path;
	int curStep;

	// Use this for initialization
	void Start () {
		game = Camera.mainCamera.GetComponent<Game>();
		hero = game.hero.GetComponent<Hero>();
		path = HeroAIPaths.getPath(Game.levelIndex);
	}
	
	// Update is called once per frame
	void Update () {
		if(hero.state == 0 && curStep < path.Length) {
			string str= path[curStep];
			string[] parts = str.Split(',');
			int r = int.Parse(parts[0]);
			int c = int.Parse(parts[1]);
			Debug.Log("goto "+r+";"+c);
			Enemy en = game.getEnemy(r, c);
			if(game.CheckMove(en)) {
				curStep++;
			}
		}

	}
}
