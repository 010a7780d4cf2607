/*
 * Runs the whole app through Phone with scripted input lines, then checks the printed pages and
 * the database rows that remain. While a dialog is open, each line answers that dialog. Otherwise
 * a button's text taps the button, and "slika N" or "kljukica N" taps the Nth visible picture or
 * box. When the lines run out, Run returns, so the last printed page shows the screen at that
 * moment. A test that calls Run twice reuses its folder, so the second run starts from what the
 * first one saved.
 */
using Xunit;

// MAUI's application, file system and dispatcher are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Predalnik.Tests;

/// <summary>
/// Drives the app through the phone stand-in as its start does, with scripted lines, each test in
/// a new data folder.
/// </summary>
public class JobsTests : IDisposable
{
    /// <summary>
    /// The lines answer the prompts in order: count 1, name Omara, then 1 and 2, then two
    /// amount-and-name pairs. The pairs become Vijaki (10) and Matice (5), as the rows in
    /// DodajPredalnike_SavesEachItemAndShowsIt show.
    /// </summary>
    static readonly string[] OneCabinet = ["Dodaj predalnike", "1", "Omara", "1", "2", "10", "Vijaki", "5", "Matice"];
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own fresh folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("predalnik").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    string Run(params string[] lines)
    {
        var output = new StringWriter();
        // Run leaves FileSystem pointed at this folder after it returns, so Constants.DatabasePath
        // still names this test's file when the asserts read it.
        new Phone(folder).Run(new StringReader(string.Join("\n", lines)), output);
        // WriteLine may end lines with "\r\n", while dialog texts hold bare "\n". Stripping "\r"
        // lets the asserts use "\n" only.
        return output.ToString().Replace("\r", "");
    }

    /// <summary>
    /// PrintPage writes "----" before each page. Element 0 is the text before the first page, and
    /// [^1] is the last page plus anything printed after it.
    /// </summary>
    static string[] Pages(string output) => output.Split("----\n");

    static async Task<List<string>> Rows()
    {
        var rows = await new SQLiteDatabase().GetItemsAsync();
        return rows.Select(r => $"{r.StPredalnika} {r.StPredala} {r.StArtikla} {r.ImeArtikla} {r.KolicinaArtikla} {r.TrenutnaKolicinaArtikla} {r.ImePredalnika}").ToList();
    }

    [Fact]
    public async Task Start_NewFolderStartsTheTrial_ExistingDatabaseShowsItsCabinets()
    {
        // With no input, the first page prints and the null line ends the run.
        Assert.Contains("[Dodaj predalnike]\n[Odstrani predalnike]\n[Sestavi seznam]\n[Odstrani seznam] (disabled)\n[Osveži]\n", Pages(Run())[^1]);
        var database = new SQLiteDatabase();
        Assert.Equal(1, (await database.VrniPritiske(1)).StPritiskov);
        Assert.Equal(DateTime.Now.Date.AddDays(30), DateTime.Parse((await database.VrniDatum(1)).DatumKonec));

        Run(OneCabinet);
        // A cabinet rebuilt from the database shows one space before its name. One shown straight
        // after entry shows two, as the other asserts keep.
        Assert.Contains("Predalnik št. 1 Omara\nPredal št. 1\nslika 1\n10\nkljukica 1 [x]\nslika 2\n5\nkljukica 2 [x]\n", Pages(Run())[^1]);
    }

    [Fact]
    public async Task DodajPredalnike_SavesEachItemAndShowsIt()
    {
        Assert.Contains("Predalnik št. 1  Omara\nPredal št. 1\nslika 1\n10\nkljukica 1 [x]\nslika 2\n5\nkljukica 2 [x]\n", Pages(Run(OneCabinet))[^1]);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "1 1 2 Matice 5 5 Omara"], await Rows());
    }

    [Fact]
    public async Task DodajPredalnike_AnEmptyFieldEndsTheEntry()
    {
        // The empty answer stops the entry before the cabinet appears on screen, though the first
        // item is already stored.
        Assert.DoesNotContain("Predalnik št.", Pages(Run("Dodaj predalnike", "1", "Omara", "1", "2", "10", "Vijaki", ""))[^1]);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara"], await Rows());
    }

    [Fact]
    public async Task DodajPredalnike_ACancelledAmountOrNameEndsTheEntry_TheNextCabinetTakesTheNextNumber()
    {
        // Prompt treats a line equal to its Cancel text as a cancel. Druga is cancelled before any
        // item is saved, yet Tretja still gets number 2.
        var page = Pages(Run("Dodaj predalnike", "1", "Omara", "1", "2", "10", "Vijaki", "5", "Cancel",
            "Dodaj predalnike", "1", "Druga", "1", "1", "Cancel",
            "Dodaj predalnike", "1", "Tretja", "1", "1", "3", "Matice"))[^1];
        Assert.Contains("Predalnik št. 1 Omara\nPredal št. 1\nslika 1\n10\nkljukica 1 [x]\nPredalnik št. 2  Tretja\nPredal št. 1\nslika 2\n3\n", page);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "2 1 1 Matice 3 3 Tretja"], await Rows());
    }

    [Fact]
    public async Task DodajPredalnike_AddsTheCountAskedAfterTheExistingCabinets()
    {
        Run(OneCabinet);
        var page = Pages(Run("Dodaj predalnike", "2", "A", "1", "1", "3", "X", "B", "1", "1", "4", "Y"))[^1];
        // Omara's items use pictures and boxes 1 and 2, so A's item is slika 3.
        Assert.Contains("Predalnik št. 2  A\nPredal št. 1\nslika 3\n3\nkljukica 3 [x]\nPredalnik št. 3  B\nPredal št. 1\nslika 4\n4\n", page);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "1 1 2 Matice 5 5 Omara", "2 1 1 X 3 3 A", "3 1 1 Y 4 4 B"], await Rows());
    }

    [Fact]
    public async Task Slika_TakesPiecesAndUnchecksTheItem()
    {
        // 10 − 3 leaves 7, and the box is cleared once the current amount is below the full one.
        Assert.Contains("slika 1\n7\nkljukica 1 [ ]\nslika 2\n5\nkljukica 2 [x]\n", Pages(Run([.. OneCabinet, "slika 1", "3"]))[^1]);
        Assert.Equal(["1 1 1 Vijaki 10 7 Omara", "1 1 2 Matice 5 5 Omara"], await Rows());
    }

    [Fact]
    public async Task Slika_MoreThanThereAreIsRefused()
    {
        // 9 is more than Matice's 5. "V redu" answers the alert, and nothing changes.
        var output = Run([.. OneCabinet, "slika 2", "9", "V redu"]);
        Assert.Contains("Na voljo je premalo elementov!", output);
        Assert.Contains("slika 2\n5\nkljukica 2 [x]\n", Pages(output)[^1]);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "1 1 2 Matice 5 5 Omara"], await Rows());
    }

    [Fact]
    public void SestaviSeznam_ListsWhatIsMissing_TickingEveryBoxEnablesOdstraniSeznam()
    {
        var pages = Pages(Run([.. OneCabinet, "slika 1", "3", "Sestavi seznam", "kljukica 3"]));
        // The missing amount is 10 − 7 = 3. pages[^2] is the screen before its box is ticked.
        Assert.EndsWith("[Odstrani seznam] (disabled)\n[Osveži]\nMANJKAJOČI ARTIKLI:\nkljukica 3 [ ]\nVijaki: 3 (Omara)\n", pages[^2]);
        Assert.EndsWith("[Odstrani seznam]\n[Osveži]\nMANJKAJOČI ARTIKLI:\nkljukica 3 [x]\nVijaki: 3 (Omara)\n", pages[^1]);
    }

    [Fact]
    public async Task OdstraniSeznam_FillsEveryItemBack()
    {
        // The two missing items add boxes 3 and 4. Odstrani seznam removes the list and refills
        // both amounts.
        var page = Pages(Run([.. OneCabinet, "slika 1", "3", "slika 2", "1", "Sestavi seznam", "kljukica 3", "kljukica 4", "Odstrani seznam"]))[^1];
        Assert.Contains("slika 1\n10\nkljukica 1 [x]\nslika 2\n5\nkljukica 2 [x]\n", page);
        Assert.EndsWith("[Odstrani seznam] (disabled)\n[Osveži]\n", page);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "1 1 2 Matice 5 5 Omara"], await Rows());
    }

    [Fact]
    public async Task Osvezi_RebuildsTheScreenFromTheDatabase()
    {
        var page = Pages(Run([.. OneCabinet, "Osveži", "slika 2", "1"]))[^1];
        Assert.Contains("Predalnik št. 1 Omara\nPredal št. 1\nslika 1\n10\nkljukica 1 [x]\nslika 2\n4\nkljukica 2 [ ]\n", page);
        Assert.Equal(["1 1 1 Vijaki 10 10 Omara", "1 1 2 Matice 5 4 Omara"], await Rows());
    }

    [Fact]
    public async Task OdstraniPredalnike_NeKeepsEveryCabinet_DaDeletesThem()
    {
        Assert.Contains("Predalnik št. 1  Omara\n", Pages(Run([.. OneCabinet, "Odstrani predalnike", "Ne"]))[^1]);
        Assert.Equal(2, (await Rows()).Count);

        // "V redu" answers the alert that follows "Da".
        Assert.DoesNotContain("Predalnik št.", Pages(Run("Odstrani predalnike", "Da", "V redu"))[^1]);
        Assert.Empty(await Rows());
    }

    [Fact]
    public async Task Trial_ClosesPastFiftyPressesAtAPress_AndPastTheEndDateAtStart()
    {
        Run();
        var database = new SQLiteDatabase();
        // At 50, the next press is past fifty, so tapping Sestavi seznam closes the app. Osveži is
        // never read, and only one page prints.
        await database.ShraniPritisk(new Pritiski { ID = 1, StPritiskov = 50 });
        var output = Run("Sestavi seznam", "Osveži");
        Assert.Equal(2, Pages(output).Length);
        Assert.EndsWith("[Osveži]\n(the app has closed)\n", output);

        await database.ShraniPritisk(new Pritiski { ID = 1, StPritiskov = 1 });
        await database.ShraniDatumKonca(new Datumek { ID = 1, DatumKonec = DateTime.Now.AddDays(-1).ToShortDateString() });
        // With the end date passed, the app closes before printing any page.
        Assert.Equal("(the app has closed)\n", Run("Osveži"));
    }
}
