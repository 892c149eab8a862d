// Stand-in for UnityEngine.GUI (immediate-mode buttons): a button is recorded in Host.GuiButtons
// and is true in the frame the mouse is released inside it (GUI y runs down from the top).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Host.GuiButtons.Add(new KeyValuePair<string, Rect>(text, position));
            Vector3 m = Input.mousePosition;
            float x = m.x, y = Screen.height - m.y;
            return Input.GetMouseButtonUp(0) && x >= position.x && x < position.x + position.width
                && y >= position.y && y < position.y + position.height;
        }
    }
}
