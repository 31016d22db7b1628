/*
 * Keeps the player's account data and game save in memory and persists them as two objects
 * serialized back to back with BinaryFormatter. They are written both as a base64 string under two
 * PlayerPrefs keys and as two files. The constructor loads the first copy that decodes, trying the
 * normal then backup PlayerPrefs keys and then the normal then backup files. If none decodes,
 * dataExists reports false and CreateNewSaveData can build fresh data. Every save writes the
 * backup copy before the normal one, and a failed serialization sets a static flag that stops
 * later saves.
 */
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class GameSaveManager
{
	#region platform device save and log implementation
	private static bool VERBOSE_LOGGING = false;

	private string mNormalFileNameAndPath;
	private string mBackupFileNameAndPath;

	// this needs to be the same for all platform devices so that cloud sync works
	public const string PLAYER_PREFS_NORMAL_KEY_NAME = "taptapdig_save_normal";
	public const string PLAYER_PREFS_BACKUP_KEY_NAME = "taptapdig_save_backup";
	#endregion

	// This is the final save file that is created as a result of the serialize operation
	public DataAccount accountData;
	public GameSave gameSave;

	public GameSaveManager(string fileNameAndPath)
	{
		mNormalFileNameAndPath = fileNameAndPath;
		// Every .ttd in the path becomes _bak.ttd, so save.ttd gives save_bak.ttd. A path without
		// .ttd leaves the backup path equal to the normal one.
		mBackupFileNameAndPath = fileNameAndPath.Replace(".ttd", "_bak.ttd");

		if(ReadDataFromPlayerPrefs(PLAYER_PREFS_NORMAL_KEY_NAME))
		{
			// read success
			return;
		}
		else if(ReadDataFromPlayerPrefs(PLAYER_PREFS_BACKUP_KEY_NAME))
		{
			// The data came from the backup key, so it is rewritten under the normal key only;
			// passing true skips rewriting the backup key.
			InternalSaveToPlayerPrefs(true);
			return;
		}

		if(ReadFile(mNormalFileNameAndPath))
		{
			Session.Log("PlayerPrefs normal and backup keys not found, restored save data from normal file");
			return;
		}

		if(ReadFile(mBackupFileNameAndPath))
		{
			Session.Log("PlayerPrefs normal and backup keys not found, restored save data from backup file");
			return;
		}
	}

	private bool ReadFile(string fileName)
	{
		if(File.Exists(fileName))
		{
			FileStream gameSaveFile = File.Open(fileName, FileMode.Open);

			BinaryFormatter serializer = new BinaryFormatter();
			// Load the file that we are going to deserialise into
			try
			{
				// Convert the file into dataAccount (the first type that was serialised
				accountData = (DataAccount)serializer.Deserialize(gameSaveFile);
			}
			catch(Exception)
			{
				gameSaveFile.Close();
				return false;
			}

			// Seeking to the current position from the start leaves the stream where the account
			// object ended, which is where the game save begins.
			gameSaveFile.Seek(gameSaveFile.Position, 0);
			try
			{
				// Convert the file stuff into gameSave (the second type that was serialised)
				gameSave = (GameSave)serializer.Deserialize(gameSaveFile);
			}
			catch(Exception)
			{
				// Cleared so that a file whose second object fails to load does not leave this
				// file's account data behind.
				accountData = null;
				gameSaveFile.Close();
				return false;
			}
			// Let the file go
			gameSaveFile.Close();
			return true;
		}
		return false;
	}

	private bool ReadDataFromPlayerPrefs(string playerPrefsKeyName)
	{
		if(!UnityEngine.PlayerPrefs.HasKey(playerPrefsKeyName))
		{
			return false;
		}
		string gameSaveStringEncoded = UnityEngine.PlayerPrefs.GetString(playerPrefsKeyName);

		// Decodes straight into the fields. A failed decode can still leave accountData assigned,
		// which is why dataExists checks both fields.
		if(ExtractSaveDataFromBase64String(gameSaveStringEncoded, ref accountData, ref gameSave))
		{
			return true;
		}

		return false;
	}

	public static bool ExtractSaveDataFromBase64String(string base64String, ref DataAccount tempAccountData, ref GameSave tempGameSave)
	{
		BinaryFormatter serializer = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		try
		{
			// Empty input decodes to zero bytes and is rejected by the length check below.
			// Malformed or null base64 throws here, and the method returns false.
			byte[] saveDataBinaryBlob = Convert.FromBase64String(base64String);
			stream.Write(saveDataBinaryBlob, 0, saveDataBinaryBlob.Length);
			stream.Position = 0;
		}
		catch(Exception)
		{
			stream.Close();
			return false;
		}

		try
		{
			if(stream.Length > 0)
			{
				tempAccountData = (DataAccount)serializer.Deserialize(stream);
			}
			else
			{
				stream.Close();
				return false;
			}
		}
		catch(Exception)
		{
			stream.Close();
			return false;
		}

		// Stay right after the account data
		stream.Seek(stream.Position, 0);
		try
		{
			if(stream.Length > 0)
			{
				tempGameSave = serializer.Deserialize(stream) as GameSave;
			}
			else
			{
				stream.Close();
				return false;
			}
			stream.Close();
		}
		catch(Exception)
		{
			stream.Close();
			return false;
		}

		return true;
	}

	public void CreateNewSaveData(int gameSaveVersion)
	{
		accountData = new DataAccount();
		accountData.Init(gameSaveVersion);
		// A GUID with its dashes removed, 32 hex characters, becomes the new save's id.
		string uniqueID = Guid.NewGuid().ToString().Replace("-", string.Empty);
		gameSave = new GameSave();
		gameSave.InitWithDefaults(uniqueID);
	}

	public bool dataExists
	{
		get
		{ 
			return accountData != null && gameSave != null;
		}
	}

	public void Save(bool saveInAllLocations = true)
	{
		// PlayerPrefs are written on every save; the files are written only when
		// saveInAllLocations is true.
		InternalSaveToPlayerPrefs();

		if(saveInAllLocations)
		{
			InternalSave(mNormalFileNameAndPath);
		}
	}

	private void InternalSave(string fileName, bool isBackupFile = false)
	{
		if(SAVES_DISABLED_DUE_TO_NO_DISK_SPACE)
		{
			ShowOutOfSpaceErrorPopup();
			return;
		}

		if(!isBackupFile)
		{
			// The backup file is written first and the normal file only if that succeeds, so a
			// failed write of the normal file still leaves a complete backup holding the same
			// data.
			if(!InternalWriteFile(mBackupFileNameAndPath))
			{
				return;
			}
		}

		if(!InternalWriteFile(mNormalFileNameAndPath))
		{
			return;
		}
	}

	private void InternalSaveToPlayerPrefs(bool isBackupFile = false)
	{
		if(SAVES_DISABLED_DUE_TO_NO_DISK_SPACE)
		{
			ShowOutOfSpaceErrorPopup();
			return;
		}

		string saveDataBase64 = GetBase64EncodedSaveData();
		// An empty string means serialization failed and the out-of-space flag is usually already
		// set, so nothing is written to either key.
		if(saveDataBase64.Equals(string.Empty))
		{
			return;
		}

		if(!isBackupFile)
		{
			if(!InternalWriteFileToPlayerPrefs(PLAYER_PREFS_BACKUP_KEY_NAME, saveDataBase64))
			{
				return;
			}
		}

		if(!InternalWriteFileToPlayerPrefs(PLAYER_PREFS_NORMAL_KEY_NAME, saveDataBase64))
		{
			return;
		}
	}

	private bool InternalWriteFile(string fileName)
	{
		BinaryFormatter serializer = new BinaryFormatter();
		FileStream gameSaveFile;
		try
		{
			// Create a new file to write too
			gameSaveFile = File.Create(fileName);
		}
		catch(Exception)
		{
			return false;
		}

		try
		{
			// Serialise accountData to the fileStream
			serializer.Serialize(gameSaveFile, accountData);
		}
		catch(Exception)
		{
			ShowOutOfSpaceErrorPopup();
			gameSaveFile.Close();
			return false;
		}

		try
		{
			// Serialise the gameSave to the fileStream
			serializer.Serialize(gameSaveFile, gameSave);
		}
		catch(Exception)
		{
			ShowOutOfSpaceErrorPopup();
			gameSaveFile.Close();
			return false;
		}
		// Let the file go
		gameSaveFile.Close();

		return true;
	}

	/// <summary>
	/// Static and never cleared here, so once a failed serialization sets it, every later save by
	/// any instance shows the popup and returns without writing.
	/// </summary>
	public static bool SAVES_DISABLED_DUE_TO_NO_DISK_SPACE = false;

	private void ShowOutOfSpaceErrorPopup()
	{
		SAVES_DISABLED_DUE_TO_NO_DISK_SPACE = true;
		ErrorHandler.ShowErrorMessageBox(L.Get("ReleaseBuildErrorMessageLowMemory"), false);
	}

	private string GetBase64EncodedSaveData()
	{
		BinaryFormatter serializer = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		try
		{
			// Serialise accountData to the fileStream
			serializer.Serialize(stream, accountData);
		}
		catch(Exception)
		{
			ShowOutOfSpaceErrorPopup();
			stream.Close();
			return string.Empty;
		}

		try
		{
			// Serialise the gameSave to the fileStream
			serializer.Serialize(stream, gameSave);
		}
		catch(Exception)
		{
			ShowOutOfSpaceErrorPopup();
			stream.Close();
			return string.Empty;
		}

		string base64String = string.Empty;

		try
		{
			base64String = Convert.ToBase64String(stream.ToArray());
			// Let the file go
			stream.Close();
		}
		catch(FormatException) // Something wrong with the base64String... Convert is unable to convert
		{
			stream.Close();
			return string.Empty;
		}

		return base64String;
	}

	private bool InternalWriteFileToPlayerPrefs(string playerPrefsKeyName, string saveDataBase64)
	{
		UnityEngine.PlayerPrefs.SetString(playerPrefsKeyName, saveDataBase64);
		UnityEngine.PlayerPrefs.Save();
		return true;
	}

	public void InjectSaveData(string base64SaveData)
	{
		// The string is stored without being checked first, so a failed decode still leaves the
		// normal key holding it.
		InternalWriteFileToPlayerPrefs(PLAYER_PREFS_NORMAL_KEY_NAME, base64SaveData);
		ReadDataFromPlayerPrefs(PLAYER_PREFS_NORMAL_KEY_NAME);
	}

	public string GetCurrentGameSaveAsBase64()
	{
		return GetBase64EncodedSaveData();
	}
}
