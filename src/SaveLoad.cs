/*
 * Keeps scores, records, language and sound flag in a binary file whose path depends on
 * MainMenu.current_platform. BinarySave copies MainMenu.scores and Records.SumScore into the
 * static buffers and writes them with Save. BinaryLoad reads them back through Load and copies
 * them into the same places. On platform 1, BinaryCreateNew, BinaryLoad and BinarySave return
 * without touching the file.
 */
using UnityEngine;
using System.IO;

public class SaveLoad
{

 /// <summary>
 /// Number of ints in each of data_save and records; MainMenu.scores and Records.SumScore must hold
 /// at least this many.
 /// </summary>
 public const int size_data = 20;
 static public string file_name;
 static public int[] data_save;
 static public int[] records;
 static public string temp_lang;
 static public bool temp_sound;
	
	static void initData()
	{
		data_save = new int[size_data];
		records = new int[size_data];
	}
	
 static public void InitPath()
 {
	 Debug.Log("...Init Path");
	 string fileName = "/gamedata.unity";
	 file_name = Application.dataPath;
	 if(MainMenu.current_platform == 1)
	 {
		file_name = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + fileName;
	 }
	 else if(MainMenu.current_platform == 2)
	 {
	  file_name += fileName;
	  Debug.Log("......Path PC:"+file_name);	 
	 }
	 else if(MainMenu.current_platform == 3)
	 {
	  // Drops the last five characters, then everything from the last slash: "/A/B/Data" becomes
	  // "/A/B", then "/A", giving "/A/Documents/gamedata.unity".
	  file_name = file_name.Substring(0, file_name.Length-5);
	  file_name = file_name.Substring(0, file_name.LastIndexOf('/')) + "/Documents" + fileName;
	 }
	 else if(MainMenu.current_platform == 4)
	 {
	  file_name = Application.persistentDataPath + fileName;
	 }  
    	
 }
	 

    static public void Save()
    {
        Debug.Log("...Saveing");
        // File.Create truncates any existing file. The layout is 20 data_save ints, 20 records
        // ints, a length-prefixed temp_lang string, then one bool; Load reads them in the same
        // order.
        BinaryWriter writer = new BinaryWriter(File.Create(file_name));
        Debug.Log("New File create!");
        for (int i = 0; i < size_data; i++)
        {
            writer.Write(data_save[i]);
        }
		
		for (int i = 0; i < size_data; i++)
        {
            writer.Write(records[i]);
        }
		
		writer.Write(temp_lang);
		writer.Write(temp_sound);
		
		writer.Close();	
    }
	
	
	
	 
	static public void Load()
	{
		
		// file_name must already be set by InitPath. Except on platform 1, a missing file triggers
		// BinaryCreateNew, which fills the buffers from the current game values and saves them.
		if (!File.Exists(file_name))
		{ 
			 BinaryCreateNew();
			 Debug.Log("...File not Exists!");			 
		}
		else
		{
			InitPath();
			initData();
			// A short or older file throws while reading; using closes it all the same.
			using (BinaryReader loadreader = new BinaryReader(File.Open (file_name,FileMode.Open)))
			{
			 for (int j = 0; j<size_data; j++)
			 {
			 	 data_save[j] = loadreader.ReadInt32 ();
				 Debug.Log("...Reading: data_save["+j+"] = "+data_save[j]);
			 }
			 for (int j = 0; j<size_data; j++)
			 {		
			 	records[j] = loadreader.ReadInt32 ();
			 }
			 
			temp_lang = loadreader.ReadString ();
			temp_sound = loadreader.ReadBoolean();
			 
			loadreader.Close ();
			}
		}
		
	}
	
	static public void BinaryCreateNew()
	{
		Debug.Log ("Binary New...");
		 
		if(MainMenu.current_platform == 1){return;}
		
		if (!File.Exists(file_name))
		{
			Debug.Log("File not find!");
			data_save = new int[size_data];
			records = new int[size_data];

			 for(int i = 0; i < size_data;i++)
			 {
			 	data_save[i] = MainMenu.scores[i];	
			 }
			
			 for(int i = 0; i < size_data;i++)
			 {
			 	records[i] = Records.SumScore[i];
			 }
			
			temp_lang = MainMenu.lang;
			temp_sound = MainMenu.soundEnabled;
		 	Save();
		}
			
	}
	
	static public void BinaryLoad()
	{
		Debug.Log ("Binary Load 1...");
		if(MainMenu.current_platform == 1){return;}
		Debug.Log ("Binary Load 2...");
		Load();
		Debug.Log ("Binary Load 3...");
		for(int i = 0; i < size_data;i++)
		{
			MainMenu.scores[i] = data_save[i];
		}
		
		for(int i = 0; i < size_data;i++)
		{
			Records.SumScore[i] = records[i];
		}
		Debug.Log ("Binary Load 4...");
		MainMenu.lang = temp_lang;
		MainMenu.soundEnabled = temp_sound;	
	}
	
	static public void BinarySave()
	{
		Debug.Log ("Binary Save...");
		
		// The platform is refreshed before InitPath so that the path matches the current platform.
		MainMenu.current_platform = MainMenu.GetPlatform();

		InitPath();
		initData();
		
		if(data_save == null)
		{
			BinaryCreateNew();
		}
		
		 if(MainMenu.current_platform == 1){return;}

		{
		 for(int i = 0; i < size_data;i++)
			 {
			 	data_save[i] = MainMenu.scores[i];	
			 }
			
			 for(int i = 0; i < size_data;i++)
			 {
			 	records[i] = Records.SumScore[i];
				
			 }
			
			 
			
			temp_lang= MainMenu.lang;
			temp_sound = MainMenu.soundEnabled;
		}
			
			Save();
	}
}
