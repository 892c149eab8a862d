/*
 * Sets up the ad placement once the core reports it is initialized, polling at the end of each
 * frame, then plays it if autoPlay is set. Enabling and disabling the component play and stop it
 * only after setup and only with autoPlay; show and hide ignore autoPlay but still wait for setup.
 */
using UnityEngine;
using System.Collections;

namespace TalriNix.SDK.Components
{
    public class ServerADCmp : MonoBehaviour
    {
        public ServerAD.MoveType moveType = ServerAD.MoveType.FROM_LEFT_TOP;
        public ServerAD.Align align;
        public int x, y;
        public bool autoPlay = true;

        private bool inited_;

        void Start()
        {
            inited_ = false;
            StartCoroutine("init");
        }

        private IEnumerator init()
        {
            //wait for core initialize
            while (!Core.initialized())
            {
                yield return new WaitForEndOfFrame();
            }

            ServerAD.init((int)moveType, (int)align, x, y);

            inited_ = true;

            if (autoPlay)
            {
                ServerAD.play();
            }
        }
		void OnEnable()
		{
			if ( inited_ &&  autoPlay )
			{
				ServerAD.play();
			}
		}
		void OnDisable()
		{
			if ( inited_ &&  autoPlay )
			{
				ServerAD.stop();
			}
		}
		void show()
		{
			if ( inited_ )
			{
				ServerAD.play();
			}
		}
		void hide()
		{
			if ( inited_ )
			{
				ServerAD.stop();
			}
		}		

    }
}
