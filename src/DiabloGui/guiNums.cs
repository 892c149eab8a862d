/*
 * Places a numeric UILabel on screen. The constructor finds the label named "num_" plus a suffix
 * and the "ui_camera" camera. setValue writes an integer as the label's text, and show turns
 * screen coordinates into a world position through that camera. hide parks the label off screen,
 * and setSize scales it by screen height.
 */
using UnityEngine;

namespace DiabloGui {
	public class guiNums : MonoBehaviour{
		private Camera cameraDrawGui;
		private UILabel nums;
		private Vector3 position;
		public guiNums(string namelabel) {
			getObj(namelabel);
		}
		
		public void setValue(int a) {
			nums.text = a.ToString();
		}
		
		public void show(float x, float y) {
			nums.transform.position=setPosition(x, y);		
		}		
		
		public void hide() {
			nums.transform.position=hidePosition();
		}		
		
		private void getObj(string name) {
			nums = GameObject.Find ("num_" + name).GetComponent<UILabel>();
			cameraDrawGui = GameObject.Find ("ui_camera").GetComponent<Camera>();
		}
		
		private Vector3 setPosition(float x, float y) {
			position = cameraDrawGui.ScreenToWorldPoint(new Vector3(x, y, 0));
			return position;
		}

		/// <summary>
		/// Hiding moves the label to screen point (-10000, -10000) in world space instead of
		/// deactivating it.
		/// </summary>
		private Vector3 hidePosition() {
			position = cameraDrawGui.ScreenToWorldPoint(new Vector3(-10000, -10000, 0));
			return position;
		}
		
		/// <summary>
		/// Example: a 600-pixel-high screen falls in the 480–600 bracket, so size is 48, and x =
		/// 1.2 gives a scale of 57.6; a height of zero leaves the size at 0.
		/// </summary>
		public void setSize(float x) {
			float screen=Screen.height;
			float size=0;
			if(screen > 0 && screen <= 320)
				size = 45.0f;
			if(screen > 320 && screen <=480)
				size = 45.0f;
			if(screen > 480 && screen <=600)
				size = 48.0f;
			if(screen > 600 && screen <=800)
				size = 53.0f;
			if(screen > 800)
				size = 58.0f;
			
			nums.transform.localScale = new Vector3(size *x, size*x, 1);
		}
	}
}
