/*
 * Declares a class whose only method, Execute, is empty.
 */
namespace FensaNor.CentralizedDatabaseSystem;

public class _Imports
{
    protected void Execute()
    {
    }
}
