/*
 * Holds one name value, set by the constructor and writable afterwards.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public class NameFilter
{
    public string Name { get; set; }

    public NameFilter(string name)
    {
        Name = name;
    }
}
