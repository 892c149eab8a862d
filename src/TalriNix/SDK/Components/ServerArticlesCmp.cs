/*
 * Places the articles button in the screen corner given by align, moved in by a percentage of the
 * screen size, and shows it once the core is initialized. Start computes the pixel position and
 * anchor, then a coroutine waits for the core, initializes the articles service and shows the
 * button when autoPlay is set. Enable, disable, show and hide toggle it after that.
 */
using UnityEngine;
using System.Collections;

namespace TalriNix.SDK.Components
{
    public class ServerArticlesCmp : MonoBehaviour
    {
        public enum Align
        {
            TOP_LEFT = 1,
            TOP_RIGHT,
            BOTTOM_LEFT,
            BOTTOM_RIGHT
        }
        public Align align = Align.TOP_LEFT;
        private ServerArticles.Anchor anchor_;
        public bool autoPlay = true;
        private int x_;
        private int y_;
    
        /// <summary>
        /// Percent of the screen width and height, moving the button inward from the chosen corner.
        /// </summary>
        public int offsetX;
        public int offsetY;

        private float calcAbsoluteX()
        {
            return Screen.width * offsetX * 0.01f;
        }

        private float calcAbsoluteY()
        {
            return Screen.height * offsetY * 0.01f;
        }

        private bool inited_;


        void Start()
        {
            inited_ = false;
            setPosition();
            StartCoroutine("init");
        }

        private IEnumerator init()
        {
            //wait for core initialize
            while (!Core.initialized())
            {
                yield return new WaitForEndOfFrame();
            }

            ServerArticles.init();

            inited_ = true;

            if (autoPlay)
            {
                ServerArticles.showButton(x_, y_, (int)anchor_);
            }
        }
		void OnEnable()
		{
			if ( inited_ &&  autoPlay )
			{
                ServerArticles.showButton(x_, y_, (int)anchor_);
			}
		}
		void OnDisable()
		{
			if ( inited_ &&  autoPlay )
			{
			    ServerArticles.hideButton();
			}
		}
		void show()
		{
			if ( inited_ )
			{
				ServerArticles.showButton(x_, y_, (int)anchor_);	
			}
		}
		void hide()
		{
			if ( inited_ )
			{
				ServerArticles.hideButton();
			}
		}

        /// <summary>
        /// Computed once in Start, so later screen size changes are not picked up; each top align
        /// uses a bottom anchor and the reverse, while left or right stays the same.
        /// </summary>
        private void setPosition()
        {
            switch (align)
            {
                case Align.TOP_LEFT:
                    anchor_ = ServerArticles.Anchor.BOTTOM_LEFT;
                    x_ = 0 + (int)calcAbsoluteX();
                    y_ = 0 + (int)calcAbsoluteY();
                    break;
                // Example on an 800 by 480 screen with offsetX 5 and offsetY 10: x is 800 - 40 =
                // 760 and y is 48, with a bottom-right anchor.
                case Align.TOP_RIGHT:
                    anchor_ = ServerArticles.Anchor.BOTTOM_RIGHT;
                    x_ = Screen.width - (int)calcAbsoluteX();
                    y_ = 0 + (int)calcAbsoluteY();
                    break;
                case Align.BOTTOM_LEFT:
                    anchor_ = ServerArticles.Anchor.TOP_LEFT;
                    x_ = 0 + (int)calcAbsoluteX();
                    y_ = Screen.height - (int)calcAbsoluteY();
                    break;
                case Align.BOTTOM_RIGHT:                
                    anchor_ = ServerArticles.Anchor.TOP_RIGHT;
                    x_ = Screen.width - (int)calcAbsoluteX();
                    y_ = Screen.height - (int)calcAbsoluteY();
                    break;
            }
        }

    }
}
