/*
 * Declares the native library's exported functions through P/Invoke and exposes each through a
 * public static wrapper that forwards its arguments unchanged. Only
 * stringsGetActiveLocalizationShort converts anything, reading the returned pointer into a managed
 * string. Core calls the lifecycle and pointer wrappers and checks their int result codes.
 * Strings, profiles, scores and achievements pass names and keys as raw IntPtr values that callers
 * build and read themselves. Several void calls have no direct result, so their outcome reaches
 * managed code through delegates handed over by the register wrappers.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{
	public static class Natives
	{
		/// <summary>
		/// Native code calls this back with a bool state. The delegate is marshalled to a function
		/// pointer, so whoever registers it must keep it referenced for as long as native code may
		/// call it.
		/// </summary>
		public delegate void TouchLockerDelegate(bool state);
		
		/// <summary>
		/// Every DllImport below resolves this base name, and the platform loader adds its own
		/// prefix and extension, so the shared library must be built under this name.
		/// </summary>
		private const string lib_name = "hcsdkunity";
		
		// CORE INTERACTION
		[DllImport (lib_name)]
		private static extern int nativeInit(int width, int height, 
			IntPtr locales, bool separate_files, int achievements_count, int rms_protocol, int x_key);
		/// <summary>
		/// No EntryPoint is given, so each extern method's name is the exported symbol looked up.
		/// Renaming one makes its first call fail with EntryPointNotFoundException.
		/// </summary>
		[DllImport (lib_name)]
		private static extern int nativeDeinit();
		
		/// <summary>
		/// Takes elapsed time in whole milliseconds. Core accepts 0 and 2 back from it and throws
		/// on anything else.
		/// </summary>
		[DllImport (lib_name)]
		private static extern int nativeUpdate(int delta);
		[DllImport (lib_name)]
		private static extern int nativeDraw();

		/// <summary>
		/// The three pointer calls take a finger id and coordinates that Core has already flipped
		/// to a top-left origin. Core accepts 0 or 1 as their result.
		/// </summary>
		[DllImport (lib_name)]
		private static extern int nativePointerPressed(int id, int x, int y);
		[DllImport (lib_name)]
		private static extern int nativePointerReleased(int id, int x, int y);
		[DllImport (lib_name)]
		private static extern int nativePointerMoved(int id, int x, int y);
		
		// real methods: serverAds
		[DllImport (lib_name)]
		private static extern void nativeServerADInit(int move_type, int align, int x, int y);
		[DllImport (lib_name)]
		private static extern void nativeServerADPlay();
		[DllImport (lib_name)]
		private static extern void nativeServerADStop();

		// real methods: serverArticles
		[DllImport (lib_name)]
		private static extern void nativeServerArticlesInit(int channel_index);
		[DllImport (lib_name)]
		private static extern void nativeServerArticlesShowButton(int channel_index, int x, int y, int anchor);
		[DllImport (lib_name)]
		private static extern void nativeServerArticlesHideButton(int channel_index);
		[DllImport (lib_name)]
		private static extern void nativeServerArticlesHide(int channel_index);
		[DllImport (lib_name)]
		private static extern void nativeServerArticlesShow(int channel_index);
		/// <summary>
		/// Default bool marshalling uses a four-byte integer, so native functions that take or
		/// return bool here must use a 32-bit value for it.
		/// </summary>
		[DllImport (lib_name)]
		private static extern bool nativeServerArticlesIsShown(int channel_index);
		[DllImport (lib_name)]
		private static extern int nativeServerArticlesGetArticlesQty(int channel_index, bool flag);
		
		// STRINGS & LOCALIZATIONS
		[DllImport (lib_name)]
		private static extern void nativeStringsActivateLocalizationIndex(int index);
		/// <summary>
		/// Strings cross as IntPtr, so the caller builds the native text first, for example with
		/// IntPtrExW as Core.initialize does for locales.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeStringsActivateLocalizationShortName(IntPtr short_lang);
		[DllImport (lib_name)]
		private static extern int nativeStringsActivateNextLocalization();
		[DllImport (lib_name)]
		private static extern int nativeStringsActivatePrevLocalization();
		[DllImport (lib_name)]
		private static extern int nativeStringsGetActiveLocalizationIndex();
		/// <summary>
		/// Returns a native string pointer. Its wrapper is the only one that reads such a pointer
		/// for the caller; the other pointer-returning wrappers hand back the raw IntPtr.
		/// </summary>
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetActiveLocalizationShort();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetLocalizationsFull();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetLocalizationsShort();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetLocalizationsUseSystemFont();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetPropertyStr(IntPtr ptr);
		[DllImport (lib_name)]
		private static extern void nativeStringsSetUTFReadMode(bool mode);
		[DllImport (lib_name)]
		private static extern void nativeStringsSetProperty(IntPtr key, IntPtr val);
		[DllImport (lib_name)]
		private static extern void nativeStringsReadFile(IntPtr file, IntPtr key_suffix, 
			IntPtr key_form, IntPtr key_until);
		[DllImport (lib_name)]
		private static extern bool nativeStringsIsUseSystemFont();
		[DllImport (lib_name)]
		private static extern bool nativeStringsIsMultilang();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetXProperty(IntPtr key);
		[DllImport (lib_name)]
		private static extern void nativeStringsGetStrings();
		[DllImport (lib_name)]
		private static extern IntPtr nativeStringsGetPropertyStrDef(IntPtr key, IntPtr def_val);
		[DllImport (lib_name)]
		private static extern int nativeStringsGetPropertyIntDef(IntPtr key, IntPtr def_val);
		/// <summary>
		/// Declared to return int, so no bool marshalling applies, and callers decide how to read
		/// the value.
		/// </summary>
		[DllImport (lib_name)]
		private static extern int nativeStringsGetPropertyBoolDef(IntPtr key, IntPtr def_val);
		/// <summary>
		/// These three entry points carry a Profile prefix natively, while their wrappers drop it.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeProfileOpenExternalNetworkURL(int ext_net);
		[DllImport (lib_name)]
		private static extern void nativeProfileOpenMoreGamesURL();
		[DllImport (lib_name)]
		private static extern bool nativeProfileIsExternalNetworkURLAvailable(int ext_net);
		
		// SAVE AND ACHIEVEMENTS
		[DllImport (lib_name)]
		private static extern int nativeProfileNewProfile(IntPtr name);
		[DllImport (lib_name)]
		private static extern bool nativeProfileRenameActiveProfile(IntPtr new_name);
		[DllImport (lib_name)]
		private static extern bool nativeProfileNameExists(IntPtr name);
		[DllImport (lib_name)]
		private static extern int nativeProfileGetProfileQty();
		[DllImport (lib_name)]
		private static extern IntPtr nativeProfileGetNameByIndex(int index);
		[DllImport (lib_name)]
		private static extern int nativeProfileGetIndexByName(IntPtr name);
		[DllImport (lib_name)]
		private static extern int nativeProfileGetActiveProfileIndex(int index);
		[DllImport (lib_name)]
		private static extern int nativeProfileDeleteProfile(int index);
		[DllImport (lib_name)]
		private static extern int nativeProfileDeleteActiveProfile();
		[DllImport (lib_name)]
		private static extern bool nativeProfileActivateProfile(int index);
		[DllImport (lib_name)]
		private static extern int nativeProfileActivatePrev();
		[DllImport (lib_name)]
		private static extern int nativeProfileActivateNext();
		[DllImport (lib_name)]
		private static extern void nativeProfileShowAuthorizationForm();
		
		[DllImport (lib_name)]
		private static extern void nativeProfileSyncAchievements();
		
		/// <summary>
		/// Returns nothing, so any scores it fetches reach managed code through a callback such as
		/// the one registered with profileRegisterGetScoresCallback.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeProfileGetServerScores(IntPtr table_id, int top_offset, int top_count, 
			int above_count, int below_count /* the peak receives top + above + below items total (1..200) */);
		[DllImport (lib_name)]
		private static extern void nativeProfileSubmitServerScores(IntPtr table_id);
		
		[DllImport (lib_name)]
		private static extern void nativeProfileSetScore(IntPtr table_id, int score);
		[DllImport (lib_name)]
		private static extern int nativeProfileGetScore(IntPtr table_id);
		
		[DllImport (lib_name)]
		private static extern bool nativeProfileAddAchievement(int index);
		[DllImport (lib_name)]
		private static extern bool nativeProfileGetAchievement(int index);
		
		// callbacks!!
		[DllImport (lib_name)]
		private static extern void nativeProfileLoadFromServer();
		[DllImport (lib_name)]
		private static extern void nativeProfileSaveToServer();

		/// <summary>
		/// The marshaller passes a function pointer built from the delegate and does not keep the
		/// delegate alive. The caller must hold a reference, or a later native callback lands on a
		/// collected object.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeProfileRegisterSubmitScoresCallback(ProfileManager.SubmitScoresInternalDelegate cb);
		[DllImport (lib_name)]
		private static extern void nativeProfileRegisterGetScoresCallback(ProfileManager.GetScoresInternalDelegate cb);
		[DllImport (lib_name)]
		private static extern void nativeProfileRegisterLoadCallback(ProfileManager.LoadInternalDelegate cb);
		[DllImport (lib_name)]
		private static extern void nativeProfileRegisterSaveCallback(ProfileManager.SaveInternalDelegate cb);
		/// <summary>
		/// The same LoadInternalDelegate type serves both the local load callback and this
		/// server-load one. The entry names here and below are matched literally against the
		/// exported symbols.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeProfieRegisterLoadFromServerCallback(ProfileManager.LoadInternalDelegate cb);
		[DllImport (lib_name)]
		private static extern void nativeProflieRegisterIsServerSaveExistsCallback(ProfileManager.BoolParamDelegate cb);
		
		
		/// <summary>
		/// Has no return value; its answer is handed to the BoolParamDelegate registered through
		/// profileRegisterIsServerSaveExistsCallback.
		/// </summary>
		[DllImport (lib_name)]
		private static extern void nativeProfileIsServerSaveExists();
		[DllImport (lib_name)]
		private static extern void nativeProfileDeleteServerSave();
		
		[DllImport (lib_name)]
		private static extern bool nativeIsGUIActive();
		[DllImport(lib_name)]
		private static extern void nativeRegisterTouchLocker(TouchLockerDelegate del);
		/// <summary>
		/// Returns a pointer produced by the native side for the requested size; the wrapper passes
		/// it through untouched.
		/// </summary>
		[DllImport (lib_name)]
		private static extern IntPtr nativeAllocateBuffer(int size);
		
		// --------------- core interaction
		public static int init(int width, int height, IntPtr locales, bool separate_files, 
			int achievements_count, int rms_protocol, int x_key)
		{
			// locales is a pointer Core has filled and releases right after this call returns.
			return nativeInit(width, height, locales, separate_files, achievements_count, rms_protocol, x_key);
		}
		
		public static int deinit()
		{
			return nativeDeinit();
		}
		
		/// <summary>
		/// dt is milliseconds, not seconds: Core passes Time.deltaTime multiplied by 1000 and
		/// truncated.
		/// </summary>
		public static int update(int dt)
		{
			return nativeUpdate(dt);
		}
		
		public static int draw()
		{
			return nativeDraw();
		}
		
		public static int pointerPressed(int id, int x, int y)
		{
			return nativePointerPressed(id, x, y);
		}
		
		public static int pointerReleased(int id, int x, int y)
		{
			return nativePointerReleased(id, x, y);
		}
		
		public static int pointerMoved(int id, int x, int y) 
		{
			return nativePointerMoved(id, x, y);
		}
		
		// --------------- serverAds
		public static void serverADInit(int move_type, int align, int x, int y)
		{
			// The four layout values are forwarded unchanged; no wrapper in this class checks
			// ranges or nulls before the native call.
			nativeServerADInit(move_type, align, x, y);
		}
		
		public static void serverADPlay()
		{
			nativeServerADPlay();
		}
		public static void serverADStop()
		{
			nativeServerADStop();
		}

		// serverArticles
		public static void serverArticlesInit(int channel_index)
		{
			nativeServerArticlesInit(channel_index);
		}
		public static void serverArticlesShowButton(int channel_index, int x, int y, int anchor)
		{
			nativeServerArticlesShowButton(channel_index, x, y, anchor);
		}
		public static void serverArticlesHideButton(int channel_index)
		{
			nativeServerArticlesHideButton(channel_index);
		}
		/// <summary>
		/// These wrapper names use the singular Article while the native entry points keep the
		/// plural Articles, so search for both when tracing a call.
		/// </summary>
		public static void serverArticleHide(int channel_index)
		{
			nativeServerArticlesHide(channel_index);
		}
		public static void serverArticleShow(int channel_index)
		{
			nativeServerArticlesShow(channel_index);
		}
		public static bool serverArticleIsShown(int channel_index)
		{
			return nativeServerArticlesIsShown(channel_index);
		}
		
		public static int serverArticleGetArticlesQty(int channel_index, bool flag)
		{
			return nativeServerArticlesGetArticlesQty(channel_index, flag);
		}
		
		// strings and localizations
		public static void stringsActivateLocalizationIndex(int index)
		{
			nativeStringsActivateLocalizationIndex(index);
		}
		
		public static void stringsActivateLocalizationShortName(IntPtr short_lang)
		{
			nativeStringsActivateLocalizationShortName(short_lang);
		}
		
		public static int stringsActivateNextLocalization()
		{
			return nativeStringsActivateNextLocalization();
		}
		
		public static int stringsActivatePrevLocalization()
		{
			return nativeStringsActivatePrevLocalization();
		}
		
		public static int stringsGetActiveLocalizationIndex()
		{
			return nativeStringsGetActiveLocalizationIndex();
		}
		
		/// <summary>
		/// IntPtrExR reads the returned native string into a managed one. The pointer lives only in
		/// a local, so each call reads fresh from native memory.
		/// </summary>
		public static string stringsGetActiveLocalizationShort()
		{
			IntPtrExR active_ptr = new IntPtrExR();
			active_ptr.set_ptr(nativeStringsGetActiveLocalizationShort());
			
			return active_ptr.readString();
		}
		
		/// <summary>
		/// These three return the raw pointer, and the caller decides how to read what lies behind
		/// it.
		/// </summary>
		public static IntPtr stringsGetLocalizationsFull()
		{
			return nativeStringsGetLocalizationsFull();
		}
		
		public static IntPtr stringsGetLocalizationsShort()
		{
			return nativeStringsGetLocalizationsShort();
		}
		
		public static IntPtr stringsGetLocalizationsUseSystemFont()
		{
			return nativeStringsGetLocalizationsUseSystemFont();
		}
		public static IntPtr stringsGetPropertyStr(IntPtr ptr)
		{
			return nativeStringsGetPropertyStr(ptr);
		}
		public static void stringsSetUTFReadMode(bool mode)
		{
			nativeStringsSetUTFReadMode(mode);
		}
		public static void stringsSetProperty(IntPtr key, IntPtr val)
		{
			nativeStringsSetProperty(key, val);
		}
		/// <summary>
		/// All four arguments are native string pointers that the caller builds.
		/// </summary>
		public static void stringsReadFile(IntPtr file, IntPtr key_suffix, 
			IntPtr key_form, IntPtr key_until)
		{
			nativeStringsReadFile(file, key_suffix, key_form, key_until);
		}
		public static bool stringsIsUseSystemFont()
		{
			return nativeStringsIsUseSystemFont();
		}
		public static bool stringsIsMultilang()
		{
			return nativeStringsIsMultilang();
		}
		public static IntPtr stringsGetXProperty(IntPtr key)
		{
			return nativeStringsGetXProperty(key);
		}
		public static void stringsGetStrings()
		{
			nativeStringsGetStrings();
		}
		/// <summary>
		/// In the Def variants the default also crosses as an IntPtr, even for the int and bool
		/// forms, so callers must prepare it as native memory too.
		/// </summary>
		public static IntPtr stringsGetPropertyStrDef(IntPtr key, IntPtr def_val)
		{
			return nativeStringsGetPropertyStrDef(key, def_val);
		}
		public static int stringsGetPropertyIntDef(IntPtr key, IntPtr def_val)
		{
			return nativeStringsGetPropertyIntDef(key, def_val);
		}
		public static int stringsGetPropertyBoolDef(IntPtr key, IntPtr def_val)
		{
			return nativeStringsGetPropertyBoolDef(key, def_val);
		}
		public static void openExternalNetworkURL(int ext_net)
		{
			nativeProfileOpenExternalNetworkURL(ext_net);
		}
		public static void openMoreGamesURL()
		{
			nativeProfileOpenMoreGamesURL();
		}
		public static bool isExternalNetworkURLAvailable(int ext_net)
		{
			return nativeProfileIsExternalNetworkURLAvailable(ext_net);
		}
		
		// save and achievements
		public static int profileNewProfile(IntPtr name)
		{
			return nativeProfileNewProfile(name);
		}
		public static bool profileRenameActiveProfile(IntPtr new_name)
		{
			return nativeProfileRenameActiveProfile(new_name);
		}
		public static bool profileNameExists(IntPtr name)
		{
			return nativeProfileNameExists(name);
		}
		public static int profileGetProfileQty()
		{
			return nativeProfileGetProfileQty();
		}
		/// <summary>
		/// Returns a raw pointer to the name; reading it into a managed string is left to the
		/// caller.
		/// </summary>
		public static IntPtr profileGetNameByIndex(int index)
		{
			return nativeProfileGetNameByIndex(index);
		}
		public static int profileGetIndexByName(IntPtr name)
		{
			return nativeProfileGetIndexByName(name);
		}
		public static int profileGetActiveProfileIndex(int index)
		{
			return nativeProfileGetActiveProfileIndex(index);
		}
		public static int profileDeleteProfile(int index)
		{
			return nativeProfileDeleteProfile(index);
		}
		public static int profileDeleteActiveProfile()
		{
			return nativeProfileDeleteActiveProfile();
		}
		public static bool profileActivateProfile(int index)
		{
			return nativeProfileActivateProfile(index);
		}
		public static int profileActivatePrev()
		{
			return nativeProfileActivatePrev();
		}
		public static int profileActivateNext()
		{
			return nativeProfileActivateNext();
		}
		public static void profileShowAuthorizationForm()
		{
			nativeProfileShowAuthorizationForm();
		}

		// achievements syncs to platform
		public static void profileSyncAchievements()
		{
			nativeProfileSyncAchievements();
		}
		
		// server scores
		
		public static void profileGetServerScores(IntPtr table_id, int top_offset, int top_count, 
			int above_count, int below_count /* the peak receives top + above + below items total (1..200) */)
		{
			nativeProfileGetServerScores(table_id, top_offset, top_count, above_count, below_count);
		}
		public static void profileSubmitServerScores(IntPtr table_id)
		{
			nativeProfileSubmitServerScores(table_id);
		}
		
		public static void profileSetScore(IntPtr table_id, int score)
		{
			nativeProfileSetScore(table_id, score);
		}
		
		// get active user score (usable only for bestscore and lastscore)
		public static int profileGetScore(IntPtr table_id)
		{
			return nativeProfileGetScore(table_id);
		}
		
		/// <summary>
		/// Achievements are addressed by integer index. Core.initialize hands their total to native
		/// init as achievements_count.
		/// </summary>
		public static bool profileAddAchievement(int index)
		{
			return nativeProfileAddAchievement(index);
		}
		
		public static bool profileGetAchievement(int index)
		{
			return nativeProfileGetAchievement(index);
		}
		
		// SERVER SAVE!!
		
		public static void profileLoadFromServer()
		{
			nativeProfileLoadFromServer();
		}
		public static void profileSaveToServer()
		{
			nativeProfileSaveToServer();
		}
		
		
		// callbacks!!
		
		public static void profileRegisterSubmitScoresCallback(ProfileManager.SubmitScoresInternalDelegate cb)
		{
			// Each registration wrapper passes the delegate straight through without storing it,
			// so keeping it referenced falls to the caller.
			nativeProfileRegisterSubmitScoresCallback(cb);
		}
		public static void profileRegisterGetScoresCallback(ProfileManager.GetScoresInternalDelegate cb)
		{
			nativeProfileRegisterGetScoresCallback(cb);
		}
		
		public static void profileRegisterLoadCallback(ProfileManager.LoadInternalDelegate cb)
		{
			nativeProfileRegisterLoadCallback(cb);
		}
		
		public static void profileRegisterSaveCallback(ProfileManager.SaveInternalDelegate cb)
		{
			nativeProfileRegisterSaveCallback(cb);
		}
		
		public static void profileRegisterLoadFromServerCallback(ProfileManager.LoadInternalDelegate cb)
		{
			// Forwards to an extern whose symbol spelling differs from this wrapper's name;
			// callers use the wrapper name.
			nativeProfieRegisterLoadFromServerCallback(cb);
		}
		
		public static void profileRegisterIsServerSaveExistsCallback(ProfileManager.BoolParamDelegate cb)
		{
			nativeProflieRegisterIsServerSaveExistsCallback(cb);
		}
		
		/// <summary>
		/// Register the callback through profileRegisterIsServerSaveExistsCallback before calling
		/// this, since the answer arrives only through that delegate.
		/// </summary>
		public static void profileIsServerSaveExists()
		{
			nativeProfileIsServerSaveExists();
		}
		public static void profileDeleteServerSave()
		{
			nativeProfileDeleteServerSave();
		}
		
		/// <summary>
		/// GUI state is polled here on demand, while the touch lock is pushed from native code
		/// through the registered delegate.
		/// </summary>
		public static bool isGUIActive()
		{
			return nativeIsGUIActive();
		}
		
		/// <summary>
		/// Core registers its static delegate here only after native init and render texture
		/// creation have succeeded.
		/// </summary>
		public static void registerTouchLocker(TouchLockerDelegate del)
		{
			nativeRegisterTouchLocker(del);
		}
		
		public static IntPtr allocateBuffer(int size)
		{
			return nativeAllocateBuffer(size);
		}
	}
}
