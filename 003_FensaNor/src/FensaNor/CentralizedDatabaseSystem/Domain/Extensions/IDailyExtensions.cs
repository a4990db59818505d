using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="IDaily"/> interface.
    /// </summary>
    public static class IDailyExtensions
    {
        /// <summary>
        /// Converts an <see cref="object"/> instance to an <see cref="IDaily"/> instance.
        /// </summary>
        /// <param name="dailyObject">The object to convert.</param>
        /// <returns>
        /// An instance of <see cref="IDaily"/> representing the given object.
        /// </returns>
        public static IDaily AsIDaily(this object dailyObject)
        {
            // This is a hard cast. An object that is not IDaily throws InvalidCastException, and
            // null passes through as null.
            return (IDaily)dailyObject;
        }
    }
}
