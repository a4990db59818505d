/*
 * Declares a generic factory method and an object-to-time-string formatter.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers
{
    public interface ICommonHelper
    {

        T Construct<T>();

        string FormatTimeOfString(object value);
    }
}
