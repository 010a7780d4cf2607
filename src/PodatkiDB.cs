/*
 * A table row with an auto-numbered key, a name and notes.
 */
using SQLite;
namespace Predalnik;

public class PodatkiDB
{
    [PrimaryKey, AutoIncrement]
    public int ID { get; set; }
    public string Name { get; set; }
    public string Notes { get; set; }
}
