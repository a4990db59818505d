using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="IUniformanceValidation"/> interface.
    /// </summary>
    public static class IUniformanceValidationExtensions
    {
        /// <summary>
        /// Converts an <see cref="object"/> instance to an <see cref="IUniformanceValidation"/> instance, or returns <c>null</c> if the object does not implement the interface.
        /// </summary>
        /// <param name="dailyObject">The object to convert.</param>
        /// <returns>
        /// An instance of <see cref="IUniformanceValidation"/> if the object implements the interface; otherwise, <c>null</c>.
        /// </returns>
        public static IUniformanceValidation? AsIUniformanceValidation(this object dailyObject)
        {
            // The soft cast returns null when the interface is missing, so callers can use it as a
            // test as well as a conversion.
            return dailyObject as IUniformanceValidation;
        }
    }
}
