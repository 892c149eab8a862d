/*
 * Starts the native core. One coroutine loads its libraries and, after the first frame ends,
 * initializes it with the screen size and inspector settings; another calls Core.update and then
 * Core.draw at the end of every frame once that is done.
 */
using UnityEngine;
using System.Collections;

namespace TalriNix.SDK.Components {
    public class CoreCmp : MonoBehaviour
    {
        public bool separateFiles = false;
        public string locales = string.Empty;
        public int achievementsCount = 40;
        public int rmsProtocol = 1;
        public int xorKey = 232;
        /// <summary>
        /// Static, so all instances share it, and a later Start resets it to false until that
        /// instance's own init finishes.
        /// </summary>
        private static bool inited_ = false;

        void Start()
        {
            inited_ = false;
            // Coroutines are started by method name, so renaming init or tick stops them without a
            // compile error.
            StartCoroutine("init");
            StartCoroutine("tick");
        }

		void Awake()
		{
		}
		
		void OnEnable()
		{
		}

		void OnDisable()
		{
		}

        private IEnumerator init()
        {
            Core.loadLibs();

            yield return new WaitForEndOfFrame();

            Core.initialize(Screen.width, Screen.height, locales, separateFiles,
                            achievementsCount, rmsProtocol, xorKey);

            inited_ = true;
        }

        private IEnumerator tick()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (inited_)
                {
                    Core.update();
                    Core.draw();
                }
            }
        }
    }
}
