/*
 * Checks the boot tables, the encrypted save round trip, language switching, and how CSVLoader
 * reads rows and fields. Each test builds its own objects and asserts on values read back. The
 * save tests write with one instance and read with a fresh one, so Save comes before Load and the
 * values can only come from the file.
 */
using Xunit;

// Boot data, save/load and localisation (src/CSVLoader, CFileManager, DataIO, Cryptography, GameContext).
// Tests that touch the GameContext singleton or the save files share the "Game" collection so they don't run at once.
[Collection("Game")]
public class CoreTests
{
	[Fact]
	public void GameContextIsBuiltFromTheBootData()
	{
		GameContext context = GameContext.GetInstance;

		Assert.Same(context, GameContext.GetInstance);
		Assert.Equal("BGM_Title", context.soundManager.BGMData[2010]);
		Assert.Equal("SE_Tower_211_Attack", context.soundManager.towerData["211_0"]);
		Assert.Equal(3000, context.GetStageHighScore(1));
		Assert.Equal(10, context.gameData.AchievementCrystal[1]);
	}

	[Fact]
	public void UserDataSavedEncryptedLoadsBackTheSameValues()
	{
		GameContext context = GameContext.GetInstance;
		UserData saved = new UserData();
		saved.SetData(UserData.DATATYPE.CRYSTALPOINT, 1234);
		saved.SetString(UserData.DATATYPE.PLAYER_NAME, "Tester");
		saved.Save();

		// The raw file text read back through dataio must not contain the key name; this is how
		// the test sees that the save is not plain text.
		Assert.DoesNotContain("CRYSTALPOINT", context.gameData.dataio.Load("DT_SAVE"));
		UserData loaded = new UserData();
		loaded.Load();
		Assert.Equal(1234, loaded.GetData(UserData.DATATYPE.CRYSTALPOINT));
		Assert.Equal("Tester", loaded.GetString(UserData.DATATYPE.PLAYER_NAME));
	}

	[Fact]
	public void SystemDataSavedEncryptedLoadsBackTheSameValues()
	{
		SystemData saved = new SystemData();
		saved.SetData(SystemData.DATATYPE.VOLUMEBGM, 3);
		saved.SetString(SystemData.DATATYPE.LASTPLAYERNAME, "Tester");
		saved.Save();

		SystemData loaded = new SystemData();
		loaded.Load();
		Assert.Equal(3, loaded.GetData(SystemData.DATATYPE.VOLUMEBGM));
		Assert.Equal("Tester", loaded.GetString(SystemData.DATATYPE.LASTPLAYERNAME));
	}

	[Fact]
	public void SwitchingTheLanguageLoadsTheOtherStringFile()
	{
		LocalizedStringData strings = new LocalizedStringData();

		// Languages 1 and 2 load different files, so the same key 2508 gives two texts, and
		// LocalizeState keeps the last one loaded.
		strings.LoadString(1);
		Assert.Equal("화면을 누르세요", strings.GetString(2508));
		strings.LoadString(2);
		Assert.Equal("TAP THE SCREEN", strings.GetString(2508));
		Assert.Equal(2, strings.LocalizeState);
	}

	[Fact]
	public void SetLineZeroDoesNotRewindTheTowerTableIdiom()
	{
		CSVLoader loader = new CSVLoader("111,Gun\n211,Flame\n311,Laser\n", true, null, null);
		string names = string.Empty;

		// Each pass reads the row's first int, sets ValueIndex back to 0 to read the row again,
		// then calls SetLine(0) and NextLine. The names come out once each, in row order, only if
		// SetLine(0) leaves the row position where it is.
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			loader.GetInt();
			loader.ValueIndex = 0;
			names += loader.GetInt() + loader.GetString() + " ";
			loader.SetLine(0);
			loader.NextLine();
		}
		Assert.Equal("111Gun 211Flame 311Laser ", names);
	}

	[Fact]
	public void CheckpointTextKeepsFloatsReadableAndDropsTheTrailingRecord()
	{
		// Fields split on ':' and records on '|'. The trailing '| ' is an empty record and is
		// dropped, so two rows remain, and 980.5 read as an int gives 980.
		CSVLoader loader = new CSVLoader("0: 1: 980.5| 1: 2: 75.25| ", true, new[] { ":" }, new[] { "|" });

		Assert.Equal(2, loader.LineMaxNum);
		Assert.Equal(0, loader.GetInt());
		Assert.Equal(1, loader.GetInt());
		Assert.Equal(980, loader.GetInt());
		loader.NextLine();
		loader.GetInt();
		loader.GetInt();
		Assert.Equal(75.25f, loader.GetFloat());
		loader.NextLine();
		Assert.Equal(0, loader.GetInt());
		Assert.Null(loader.GetString());
	}

	[Fact]
	public void MissingFileGivesNoRows()
	{
		// A missing file raises no error: it has zero rows, and reads give 0.
		CSVLoader loader = new CSVLoader("ETC/NoSuchFile.pdt", null);

		Assert.Equal(0, loader.LineMaxNum);
		Assert.Equal(0, loader.GetInt());
	}

	[Fact]
	public void DataFilesAreFoundWhateverTheCaseOrDoubleSlash()
	{
		// Directory, prefix and extension match whatever their case, and a doubled slash in a path
		// still finds the six-row file.
		Assert.Equal(new[] { "/string01", "/string02" }, CFileManager.GetFileListInDirectory("localizedString", "STRING", ".txt"));
		Assert.Equal(6, new CSVLoader("LOCALIZEDSTRING//Keyword.TXT").LineMaxNum);
	}
}
