/*
 * Checks code that runs without game tables: a UserModel round trip through PlayerPrefsEx, file
 * helpers on read-only files and on directory copies, the bounds of UnityHelper.RandomItem,
 * CSVReader's row layout and ExpressionHelper. Each test builds its own temp directory or input,
 * so none depends on state left by another.
 */
using System.Collections.Generic;
using System.IO;
using Serialization;
using Xunit;

// The first commit's code that needs no data: the save format, CSVReader's layout, expressions.
public class SaveAndParseTests
{
    [Fact]
    public void UserModelWithCocksSurvivesTheSaveFormat()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-" + Path.GetRandomFileName());
        // Points engine storage at a fresh directory so the save starts empty.
        StandIn.Engine.Reset(dir);
        var model = new UserModel();
        model.mGold = 1234;
        var cock = new MyCockInfo { UID = 77, ID = 3, level = 5, curExp = 12.5f };
        cock.propertyGrowingUp = new SerializableDictionary<CockPropertyType, float> { { CockPropertyType.Hp, 0.7f } };
        cock.talents = new List<CockTalentInfo> { new CockTalentInfo { talentID = "T1", talentStar = 2 } };
        model.mCocks.Add(cock.UID, cock);

        // The nested dictionary and list must come back, not only top-level fields.
        PlayerPrefsEx.SetObject("save", model);
        UserModel loaded = PlayerPrefsEx.GetObject<UserModel>("save");

        Assert.Equal(1234, loaded.mGold);
        MyCockInfo back = loaded.mCocks[77];
        Assert.Equal(5, back.level);
        Assert.Equal(0.7f, back.propertyGrowingUp[CockPropertyType.Hp]);
        Assert.Equal("T1", back.talents[0].talentID);
    }

    // Root may open a read-only file for writing, so only an ordinary user's run shows the fault.
    [Fact]
    public void ReadOnlyFilesAreReadHashedAndDeserialized()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ro-" + Path.GetRandomFileName())).FullName;
        string xml = Path.Combine(dir, "list.xml");
        string bin = Path.Combine(dir, "list.bin");
        var list = new List<string> { "a", "b" };
        Assert.True(SerializeHelper.XmlSerialize(xml, list));
        Assert.True(SerializeHelper.BinarySerilize(bin, list));
        string hash = MD5Helper.FileMD5(xml);
        // Marked read-only after writing; each reader and the hash must then open the files
        // without write access.
        File.SetAttributes(xml, FileAttributes.ReadOnly);
        File.SetAttributes(bin, FileAttributes.ReadOnly);

        Assert.Equal(list, SerializeHelper.XmlDeserialize<List<string>>(xml));
        Assert.Equal(list, SerializeHelper.DeSerializerObject<List<string>>(xml));
        Assert.Equal(list, SerializeHelper.BinaryDeSerilalize<List<string>>(bin));
        Assert.Equal(hash, MD5Helper.FileMD5(xml));
    }

    [Fact]
    public void CopyDirectoryCopiesToASiblingNamedLikeTheSourceButNotIntoItself()
    {
        string dir = Path.Combine(Path.GetTempPath(), "copy-" + Path.GetRandomFileName());
        string save = Path.Combine(dir, "save");
        Directory.CreateDirectory(Path.Combine(save, "sub"));
        File.WriteAllText(Path.Combine(save, "sub", "a.txt"), "a");

        // save_bak starts with the source path's text yet is a sibling, so it must be copied into,
        // not taken for a folder inside the source.
        FileHelper.CopyDirectory(save, save + "_bak");

        Assert.Equal("a", File.ReadAllText(Path.Combine(dir, "save_bak", "sub", "a.txt")));
        // Copying into a folder under the source must throw rather than copy into its own output.
        Assert.ThrowsAny<System.Exception>(() => FileHelper.CopyDirectory(save, Path.Combine(save, "sub", "copy")));
    }

    [Fact]
    public void RandomItemPicksFromMinUpToMax()
    {
        // A fixed seed makes the 50 draws repeatable.
        UnityEngine.Random.InitState(1);
        var list = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        for (int i = 0; i < 50; i++)
        {
            // Values equal indices, so min 5 gives 5..9 and the range 2..4 gives 2..3: max is
            // exclusive.
            Assert.InRange(UnityHelper.RandomItem(list, 5), 5, 9);
            Assert.InRange(UnityHelper.RandomItem(list, 2, 4), 2, 3);
        }
    }

    [Fact]
    public void CsvReaderTakesColumnsFromLineTwoAndRowsFromLineFour()
    {
        var reader = new CSVReader();
        // The first text line is a description, the second the column names, the third the types,
        // and rows start at the fourth; the short "2" row and the blank line are dropped, leaving
        // rows 1 and 3.
        string text = "description\r\nID,Name\r\nint,string\r\n1,One\r\n2\r\n\r\n3,Three\r\n";

        Assert.True(reader.LoadCSVFile(text));

        Assert.Equal(2, reader.GetRowCount());
        Assert.Equal("One", reader.GetRow(0)["Name"]);
        Assert.Equal("3", reader.GetRow(1)["ID"]);
        // Empty text fails to load.
        Assert.False(reader.LoadCSVFile(""));
    }

    [Fact]
    public void ExpressionHelperEvaluatesAndRefusesBadInput()
    {
        // Precedence holds, 2*3 first, giving 7; malformed input returns null instead of throwing.
        Assert.Equal(7, ExpressionHelper.TryEvaluate("1+2*3").Value);
        Assert.Null(ExpressionHelper.TryEvaluate("1+*)"));
    }
}
