/*
 * Holds SDK texts read from the sdk_strings resource and forwards localization calls to the native
 * side. initialize must run before getKeyString, which looks a text up by the enum member's name.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{
	public class Strings
	{
		public enum KeyString
		{
			GLOBAL_RECORDS_REQ = 0,
			GLOBAL_RECORDS_TITLE = 1,
			USER_RECORDS_TITLE = 2,
			USER_RECORDS_WEEK = 3,
			USER_RECORDS_MOUNTH = 4,
			USER_RECORDS_TOTAL = 5
		}
		
		private const string SDK_STRINGS_FILE_NAME = "sdk_strings";
		
		static private string cur_locale_;
		/// <summary>
		/// Filled only by initialize; calling it again adds no new values for keys already present.
		/// </summary>
		static private Dictionary<string, string> sdk_strings_ = new Dictionary<string, string>();
		
		static public void initialize()
		{
			TextAsset asset = Resources.Load (SDK_STRINGS_FILE_NAME) as TextAsset;
			TextReader tr = new StreamReader(new MemoryStream(asset.bytes));
			try
			{
				// The loop ends only by exception: ReadLine returns null at end of file and Split
				// then throws. A line without a key and a text after ":=" is skipped, and so is a
				// key read before.
				while (true) 
				{
					string line = tr.ReadLine ();
					// Example: "USER_RECORDS_WEEK := Week" splits into "USER_RECORDS_WEEK " and "
					// Week", which are stored trimmed; any part after a second ":=" is ignored.
					string[] split = line.Split (new string[]{":="}, StringSplitOptions.RemoveEmptyEntries);
					if (split.Length < 2 || sdk_strings_.ContainsKey(split[0].Trim())) continue;
					sdk_strings_.Add(split[0].Trim(), split[1].Trim());
				}
			}
			catch(Exception)
			{
			}
			
			tr.Close ();
			tr.Dispose();
			tr = null;
		}
		
		static public void setLocale(string locale)
		{
			cur_locale_ = locale;
		}
		
		static public string getKeyString(KeyString key)
		{
			// Uses the member name, such as "GLOBAL_RECORDS_TITLE"; a key absent from the file
			// throws KeyNotFoundException.
			return sdk_strings_[key.ToString()];
		}	
		
		static public void activateLocalization(int index)
		{
			Natives.stringsActivateLocalizationIndex(index);
		}
		
		/// <summary>
		/// The ANSI copy of short_lang is freed as soon as the native call returns.
		/// </summary>
		static public void activateLocalization(string short_lang)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(short_lang);
			Natives.stringsActivateLocalizationShortName(intexw.ptr());
			intexw.release();
		}

		static public int activateNextLocalization()
		{
			return Natives.stringsActivateNextLocalization();
		}
		
		static public int activatePrevLocalization()
		{
			return Natives.stringsActivatePrevLocalization();
		}
		
		static public int getActiveLocalizationIndex()
		{
			return Natives.stringsGetActiveLocalizationIndex();
		}
		
		static public string getActiveLocalizationShort()
		{
			return Natives.stringsGetActiveLocalizationShort();
		}
		
		static public string getProperty(string key)
		{
			IntPtrExW intexw = new IntPtrExW();
			intexw.allocateString(key);
			IntPtr ptr = Natives.stringsGetPropertyStr(intexw.ptr());
			intexw.release();
			
			// The native result is read as a 32-bit length followed by one 32-bit value per
			// character.
			return new IntPtrExR(ptr).readString();
		}		
	}
}
