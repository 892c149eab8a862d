/*
 * An empty MonoBehaviour: it holds no state and its constructor does nothing.
 */
using UnityEngine;

namespace DiabloGui {
	public class GuiScene : MonoBehaviour {
		public GuiScene() {
			
		}
	}
}
