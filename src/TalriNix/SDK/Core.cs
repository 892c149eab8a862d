/*
 * Runs a native SDK library inside Unity. loadLibs asks an Android Java class to load it.
 * initialize passes screen size, a locales string and settings to native init, builds a 1x1 render
 * texture and registers a touch-lock callback. update and draw then forward each frame's time,
 * touches and drawing to native code. Native result codes outside the accepted set become
 * exceptions. terminate, loadLibs, initialize, update and draw all return at once in the Unity
 * editor.
 */
using UnityEngine;
using System;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{
	public class Core
	{
		/// <summary>
		/// Result codes: 0 is success. 1 means a pointer event was consumed and is accepted only
		/// from pointer calls. 2 means native exit and is accepted only from update.
		/// </summary>
		private const int HC_RESULT_OK = 0;
		private const int HC_RESULT_EVENT_HANDLED = 1;
		private const int HC_RESULT_EXIT = 2;
		
		private static bool initialized_ = false;
		public static bool touch_locked(){ return touch_locked_; }
		public static bool initialized(){ return initialized_; }
		
		private static void touchLockerFunction(bool state){ touch_locked_ = state; }
		private static bool touch_locked_ = false;
		/// <summary>
		/// Kept in a static field so the delegate stays reachable while native code holds its
		/// function pointer.
		/// </summary>
		private static Natives.TouchLockerDelegate touch_locker_delegate_ = null;
		
		private static RenderTexture render_texture_ = null;
		private static Material material_ = null;
		private static Texture2D empty_texture_ = null;
		
		// methods
		public static void terminate()
		{
			if(Application.isEditor) {
				return;
			}
			
			int result = Natives.deinit();
			
			if(result != HC_RESULT_OK) {
				throw new Exception("[Core::deinit] failed with " + result);
			}
		}
		
		public static void loadLibs()
		{
			if(Application.isEditor) {
				return;
			}
			
			AndroidJavaClass lib_loader = new AndroidJavaClass("com.hcsdk.unity.LibraryLoader");
			lib_loader.CallStatic("load");
			lib_loader.Dispose();
		}
		
		
		public static void initialize(int width, int height, string locales, bool separate_files, 
			int achievements_count, int rms_protocol, int x_key)
		{				
			if(Application.isEditor) {
				return;
			}
			
			// If an earlier call threw, initialized_ is still false, so the whole sequence runs
			// again, callback registration included.
			if(initialized_){
				return;
			}
			
			ProfileManager.registerCallbacks();

			IntPtrExW locales_ptr = new IntPtrExW();
			locales_ptr.allocateString(locales);
			
			IntPtr locales_intptr = locales_ptr.ptr();
			
			int result = Natives.init(width, height, locales_intptr, separate_files,
				achievements_count, rms_protocol, x_key);
			
			// Released before the result check, so a failing init does not leave the locales copy
			// allocated.
			locales_ptr.release();
			
			if(result != HC_RESULT_OK) {
				throw new Exception("[Core::init] failed with " + result);
			}

			
			render_texture_ = new RenderTexture(1, 1, 0);
			render_texture_.anisoLevel = 0;
			render_texture_.filterMode = FilterMode.Point;
			render_texture_.format = RenderTextureFormat.ARGB1555;
			render_texture_.isCubemap = false;
			render_texture_.isPowerOfTwo = true;
			render_texture_.mipMapBias = 0;
			render_texture_.useMipMap = false;
			render_texture_.wrapMode = TextureWrapMode.Clamp;
			
			bool creation_result = render_texture_.Create();
			
			if(!creation_result) {
				throw new Exception("[Core::init] RenderTexture creation failed!!!!");
			}
			
			empty_texture_ = new Texture2D(1, 1);
			
			initialized_ = true;
			
			touch_locker_delegate_ = new Natives.TouchLockerDelegate(touchLockerFunction);
			Natives.registerTouchLocker(touch_locker_delegate_);

			Strings.initialize();
		}
		
		public static void update()
		{
			if(Application.isEditor) {
				return;
			}
			
			if(!initialized_) {
				throw new Exception ("[Core::update] SDK was not inited!!!");
			}
			
			// Seconds to whole milliseconds, truncated: 0.0167 s becomes 16.
			int delta_in_millis = (int)(Time.deltaTime * 1000.0f);
			int result		= Natives.update(delta_in_millis);

			// Exit is only logged, and input is still forwarded below.
			if( result == HC_RESULT_EXIT ){
				Debug.Log("SDK has been closed");
			}
			else if(result != HC_RESULT_OK) 
			{
				throw new Exception("[Core::update] failed with " + result);
			}
			
			updateInput();
		}
		
		public static void draw ()
		{	
			if(Application.isEditor) {
				return;
			}
			
			if(!initialized_) {
				throw new Exception ("[Core::draw] SDK was not inited!!!");
			}
			
			// The active target is restored after the blit, so Unity's current render target is
			// unchanged when native drawing runs.
			RenderTexture save_rt = RenderTexture.active;
			
			RenderTexture.active = render_texture_;
			Graphics.Blit(empty_texture_, render_texture_);
			RenderTexture.active = save_rt;
			
			int result = Natives.draw();

			if(result != HC_RESULT_OK) {
				throw new Exception("[Core::preDraw] failed with " + result);
			}
		}
			
		// methods
		private static void updateInput()
		{
			// Stationary touches go to pointerMoved too, so a resting finger is re-sent each
			// frame. Y is flipped to a top-left origin and truncated: Screen.height 1920 and y
			// 100.6 give 1819.
			for(int i = 0; i < Input.touchCount; i++){
				Touch touch = Input.GetTouch(i);
				
				int result = 0;
				
				switch(touch.phase) {
					case TouchPhase.Began:
						result = Natives.pointerPressed(touch.fingerId, (int)touch.position.x, 
							(int)(Screen.height - touch.position.y));
						
						if(result == HC_RESULT_OK || result == HC_RESULT_EVENT_HANDLED) {
							// skip
						}else {
							// A rejected code aborts the remaining touches of this frame.
							throw new Exception("[HCSDKCore::updateInput] failed with " + result);
						}
						
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						result = Natives.pointerReleased(touch.fingerId, (int)touch.position.x, 
							(int)(Screen.height - touch.position.y));
						
						if(result == HC_RESULT_OK || result == HC_RESULT_EVENT_HANDLED) {
							// skip
						}else {
							throw new Exception("[HCSDKCore::updateInput] failed with " + result);
						}
						
						break;
					
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						result = Natives.pointerMoved(touch.fingerId, (int)touch.position.x, 
							(int)(Screen.height - touch.position.y));
						
						if(result == HC_RESULT_OK || result == HC_RESULT_EVENT_HANDLED) {
							// skip
						}else {
							throw new Exception("[HCSDKCore::updateInput] failed with " + result);
						}
						
						break;
				}
			}
		}
	}
}
