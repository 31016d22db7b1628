using System;

/// <summary>
/// Saved ahead of the game save, so the save version can be read first.
/// </summary>
[Serializable]
public class DataAccount
{
	public int gameSaveVersion;

	public DataAccount()
	{
	}

	public void Init( int gameSaveVersion )
	{
		this.gameSaveVersion = gameSaveVersion;
	}
}
