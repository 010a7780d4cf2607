/*
 * Defines three table row types and a store that lazily opens one SQLite connection and reads and
 * writes them. Every public store method first awaits Init, which opens the connection and makes
 * sure all three tables exist, so callers need no setup step. Save methods pick update or insert
 * by whether ID is zero.
 */
using SQLite;

namespace Predalnik;

public class Vsebina
{

    [PrimaryKey, AutoIncrement]
    public int ID { get; set; }

    public string StPredalnika { get; set; }
    public string StPredala { get; set; }
    public string StArtikla { get; set; }
    public string ImeArtikla{ get; set; }
    public string KolicinaArtikla { get; set; }
    public string TrenutnaKolicinaArtikla { get; set; }
    public string PotSlikeArtikla { get; set; }
    public string ImePredalnika { get; set; }

}

public class Pritiski
{
    [PrimaryKey, AutoIncrement]
    public int ID { get; set; }
    public int StPritiskov { get; set; }
        

}

public class Datumek
{
    [PrimaryKey, AutoIncrement]
    public int ID { get; set; }
    public string DatumKonec { get; set; }
}



public class SQLiteDatabase
{
    /// <summary>
    /// Stays null until the first Init and is then reused.
    /// </summary>
    SQLiteAsyncConnection Database;

    public SQLiteDatabase()
    {
    }

    async Task Init()
    {
        if (Database is not null)
            return;

        // The Create flag lets the database file be made on first run.
        Database = new SQLiteAsyncConnection(Constants.DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);

        // Tables are created only if absent, so stored rows survive restarts.
        await Database.CreateTableAsync<Vsebina>();
        await Database.CreateTableAsync<Pritiski>();
        await Database.CreateTableAsync<Datumek>();
    }

    public async Task<List<Vsebina>> GetItemsAsync()
    {
        await Init();
        return await Database.Table<Vsebina>().ToListAsync();
    }

    public async Task<Vsebina> GetItemAsync(int id)
    {
        await Init();
        // Yields null when no row has this ID.
        return await Database.Table<Vsebina>()
            .Where(i => i.ID == id)
            .FirstOrDefaultAsync();
    }

    public async Task<int> SaveItemAsync(Vsebina item)
    {
        await Init();
        // ID 0 marks an unsaved row, and InsertAsync then fills in the new key, so saving the same
        // object twice inserts once and then updates. Returns the affected row count.
        if (item.ID != 0)
            return await Database.UpdateAsync(item);
        else
            return await Database.InsertAsync(item);
    }

    public async Task<int> DeleteItemAsync(Vsebina item)
    {
        await Init();
        // Matches by primary key and returns 0 if no row had that ID.
        return await Database.DeleteAsync(item);
    }

    public async Task<int> ShraniPritisk(Pritiski pr)
    {
        await Init();
        if (pr.ID != 0)
            return await Database.UpdateAsync(pr);
        else
            return await Database.InsertAsync(pr);
    }
    public async Task<Pritiski> VrniPritiske(int id)
    {
        await Init();
        return await Database.Table<Pritiski>()
            .Where(i => i.ID == id)
            .FirstOrDefaultAsync();
    }

    public async Task<int> ShraniDatumKonca(Datumek a)
    {
        await Init();
        if (a.ID != 0)
            return await Database.UpdateAsync(a);
        else
            return await Database.InsertAsync(a);
    }
    public async Task<Datumek> VrniDatum(int id)
    {
        await Init();
        return await Database.Table<Datumek>()
            .Where(i => i.ID == id)
            .FirstOrDefaultAsync();
    }



}
