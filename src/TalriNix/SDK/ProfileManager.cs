/*
 * Wraps native profile, score, achievement and save-sync calls. Managed strings are passed as ANSI
 * buffers that are freed right after each native call returns. registerCallbacks hands lambdas to
 * the native side; these turn its pointers into arrays and raise the static events filled by the
 * register methods. Server sync runs as a chain: synchToServer asks whether a server save exists,
 * and the answer either saves or loads. Loaded data goes to synch_compare_, and a true result
 * saves back.
 */
using UnityEngine;
using System;
using TalriNix.SDK.Utils;


namespace TalriNix.SDK
{
	public class ProfileManager
	{
		public const int EXTERNAL_NETWORK_VKONTAKTE = 0;
		public const int EXTERNAL_NETWORK_FACEBOOK = 1;
		public const int EXTERNAL_NETWORK_TWITTER = 2;
		public const int EXTERNAL_NETWORK_MAILRU = 3;
		
		public delegate void SubmitScoresResultDelegate(int error, int global_pos, int mounth_pos, int week_pos);
		public delegate void GetScoresResultDelegate(int error, int[] positions, string[] names, long[] records);
		
		public delegate void SubmitScoresInternalDelegate(int error, int record_id, int global_pos, int mounth_pos, int week_pos);
		public delegate void GetScoresInternalDelegate(int error, IntPtr positions, IntPtr names, IntPtr records);
		
		public delegate void LoadDelegate(byte[] data);
		public delegate void LoadInternalDelegate(IntPtr ptr);
		
		public delegate byte[] SaveDelegate();
		public delegate IntPtr SaveInternalDelegate();
		
		public delegate bool SynchComparatorDelegate(byte[] server_data);
		
		public delegate void BoolParamDelegate(bool flag);
		
		
		static private SubmitScoresInternalDelegate submit_scores_internal_;
		static private GetScoresInternalDelegate get_scores_internal_;	
		static private LoadInternalDelegate load_internal_;
		static private SaveInternalDelegate save_internal_;
		static private LoadInternalDelegate load_from_server_internal_;
		
		static private BoolParamDelegate save_exists_internal_;
		
		/// <summary>
		/// Registered handlers are invoked from the lambdas in registerCallbacks, so they should be
		/// in place before the native side reports a result.
		/// </summary>
		static private event SubmitScoresResultDelegate submit_scores_result_;
		static private event GetScoresResultDelegate get_scores_result_;
		
		static private event LoadDelegate on_load_;
		/// <summary>
		/// When several handlers sit on these value-returning delegates, the caller uses only the
		/// last handler's return value.
		/// </summary>
		static private event SaveDelegate on_save_;
		static public event SynchComparatorDelegate synch_compare_;
		
		static public void registerSubmitScoresCallback(SubmitScoresResultDelegate cb)
		{
			submit_scores_result_ += cb;
		}
		
		static public void registerGetScoresCallback(GetScoresResultDelegate cb)
		{
			get_scores_result_ += cb;
		}
		
		static public void unRegisterSubmitScoresCallback(SubmitScoresResultDelegate cb)
		{
			submit_scores_result_ -= cb;
		}
		
		static public void unRegisterGetScoresCallback(GetScoresResultDelegate cb)
		{
			get_scores_result_ -= cb;
		}

		
		static public void registerLoadCallback(LoadDelegate cb)
		{
			on_load_ += cb;
		}
		
		static public void registerSaveCallback(SaveDelegate cb)
		{
			on_save_ += cb;
		}

		static public void registerSynchCompareCallback(SynchComparatorDelegate cb)
		{
			synch_compare_ += cb;
		}
		
		
		/// <summary>
		/// Must run before calls whose results arrive through callbacks, such as getServerScores,
		/// submitServerScores or synchToServer, so that the native side has somewhere to report.
		/// </summary>
		static public void registerCallbacks()
		{			
			// The record_id from the native side is dropped; subscribers get the error code and
			// the three positions.
			Natives.profileRegisterSubmitScoresCallback((int error, int record_id, int global_pos, int mounth_pos, int week_pos) => {
				submit_scores_result_(error, global_pos, mounth_pos, week_pos);
			});
			
			Natives.profileRegisterGetScoresCallback((int error, IntPtr positions, IntPtr names, IntPtr records) => {	
				
				int[] pos = null;
				string[] nms = null;
				long[] rcrds = null;

				// On a nonzero error the three arrays reach subscribers as null. Each buffer
				// starts with a count, 32-bit for positions and names and 64-bit for records.
				if(error == 0)
				{
					IntPtrExR intexr = new IntPtrExR();
				
					intexr.set_ptr(positions);
					pos = intexr.readInt32Array();
					
					intexr.set_ptr(names);				
					nms = intexr.readStringArray();
				
					intexr.set_ptr(records);
					rcrds = intexr.readInt64Array();
				}
			
				get_scores_result_(error, pos, nms, rcrds);
			});
			
			Natives.profileRegisterLoadCallback((IntPtr ptr) => {
				on_load_(new IntPtrExR(ptr).readInt8Array());
			});
			
			// The buffer comes from Natives.allocateBuffer, so release would not free it, and it
			// is returned to the native side as is. The 4 extra bytes hold the length written by
			// writeInt8Array.
			Natives.profileRegisterSaveCallback(() => {
				byte[] data = on_save_();
				IntPtrExW intexw = new IntPtrExW();
				intexw.allocate(data.Length + 4, true);
				intexw.writeInt8Array(data);
				return intexw.ptr();
			});
			
			Natives.profileRegisterLoadFromServerCallback((IntPtr ptr) => {
			
				Debug.Log("[UNITY] load from server callback");
				IntPtrExR intexr = new IntPtrExR(ptr);
				
				byte[] server_data = intexr.readInt8Array();
				Debug.Log("[SYNCH] Data from server length : " + server_data.Length);
				
				// A true result from the comparator pushes the local data back to the server;
				// false ends the sync here.
				if(synch_compare_(server_data))
				{
					Natives.profileSaveToServer();
				}
			});

			Natives.profileRegisterIsServerSaveExistsCallback((bool exists) => {

				// With no server save yet, the local one is uploaded; otherwise the server save is
				// fetched and synch_compare_ decides.
				if(!exists)
				{
					Natives.profileSaveToServer();
				}
				else
				{
					Natives.profileLoadFromServer();
				}
			});
		}
		
		static public void synchToServer()
		{
			Natives.profileIsServerSaveExists();
		}
		
		static public void deleteServerSave()
		{
			Natives.profileDeleteServerSave();
		}			
		
		static public void loadFromServer()
		{
			Natives.profileLoadFromServer();
		}		
		
		static public void saveToServer()
		{
			Natives.profileSaveToServer();
		}		
		
		
		/// <summary>
		/// Skipped in the editor and when the native side reports the network as unavailable;
		/// ext_net is one of the EXTERNAL_NETWORK constants.
		/// </summary>
		static public void openExternalNetworkURL(int ext_net)
		{
			if(Application.isEditor)
			{
				return;
			}
			
			if(!Natives.isExternalNetworkURLAvailable(ext_net))
			{
				Debug.Log("[ProfileManager::openExternalNetworkURL]Network is not available!!!!!");
				return;
			}
			
			Natives.openExternalNetworkURL(ext_net);
		}

		static public int createProfile(string name)
		{
			// In the editor, -1 is returned without calling the native side.
			if(Application.isEditor)
			{
				return -1;
			}
			
			int ret = -1;
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(name);
			
			// The pointer is valid only until release below, so the native call must not keep it.
			IntPtr ptr = intexw.ptr();			
			ret = Natives.profileNewProfile(ptr);
			
			intexw.release();
			
			return ret;
		}

		static public bool profileNameExists(string name)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(name);
			IntPtr ptr = intexw.ptr();

			bool ret = Natives.profileNameExists(ptr);
			
			intexw.release();

			return ret;
		}		

		static public bool activateProfile(int index)
		{
			return Natives.profileActivateProfile(index);
		}
		
		static public int getProfileIndexByName(string name)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(name);
			IntPtr ptr = intexw.ptr();
			
			int ret = Natives.profileGetIndexByName(ptr);				
			
			intexw.release();			
			
			return ret;
		}
		

		static public void showAuthorizationForm()
		{
			Natives.profileShowAuthorizationForm();
		}

		static public void syncAchievements()
		{
			Natives.profileSyncAchievements();
		}
		
		/// <summary>
		/// table_id is passed as an ANSI string; the results arrive later through the get-scores
		/// callback registered in registerCallbacks.
		/// </summary>
		static public void getServerScores(string table_id, int top_offset, int top_count, int above_count, int below_count)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(table_id);
			IntPtr ptr = intexw.ptr();
			
			Natives.profileGetServerScores(ptr, top_offset, top_count, above_count, below_count);
			
			intexw.release();
		}
		
		static public void submitServerScores(string table_id)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(table_id);
			IntPtr ptr = intexw.ptr();
			
			Natives.profileSubmitServerScores(ptr);
			
			intexw.release();			
		}
		
		static public void setScore(string table_id, int score)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(table_id);
			IntPtr ptr = intexw.ptr();
			
			Natives.profileSetScore(ptr, score);
			
			intexw.release();	
		}
		
		static public int getScore(string table_id)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(table_id);
			IntPtr ptr = intexw.ptr();
			
			int score = Natives.profileGetScore(ptr);
			
			intexw.release();	
			
			return score;
		}
		
		static public bool addAchievement(int index)
		{
			return Natives.profileAddAchievement(index);
		}
		
		static public bool getAchievement(int index)
		{
			return Natives.profileGetAchievement(index);
		}
	}
}
