/*
 * Turns a textured object into a button that calls ProfileManager.openExternalNetworkURL with
 * networkId when clicked, and shows the pressed texture while held. Start throws on the default id
 * -1 or a missing texture.
 */
using UnityEngine;
using System;

namespace TalriNix.SDK.Components
{
    public class SocialNetBtnCmp : MonoBehaviour
    {
        public int networkId = -1;
        public Texture normal;
        public Texture pressed;

        void Start()
        {
            if (networkId == -1) throw new Exception("[ButtonCmp::Start] Invalid network id!!!");
            if (normal == null || pressed == null) throw new Exception("[ButtonCmp::Start] Invalid texture!!!");

            renderer.material.mainTexture = normal;
        }

        private void OnMouseDown()
        {
            if (!Core.touch_locked())
                renderer.material.mainTexture = pressed;
        }

        /// <summary>
        /// A release anywhere after the press brings the normal texture back.
        /// </summary>
        private void OnMouseUp()
        {
            renderer.material.mainTexture = normal;
        }

        /// <summary>
        /// Unity calls this only when the release is over the same collider the press started on;
        /// while touch is locked nothing opens.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            if (!Core.touch_locked())
            {
                renderer.material.mainTexture = normal;
                ProfileManager.openExternalNetworkURL(networkId);
            }
        }
    }
}
