/*
 * Places the app's SQLite database file in the app's data folder.
 */
namespace Predalnik;

public static class Constants
{
    public static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, "Predalnik.db3");
}
