using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="IExtras"/> interface.
    /// </summary>
    public static class IExtrasExtensions
    {
        /// <summary>
        /// Converts an <see cref="object"/> instance to an <see cref="IExtras"/> instance.
        /// </summary>
        /// <param name="extraObject">The object to convert.</param>
        /// <returns>
        /// An instance of <see cref="IExtras"/> representing the given object.
        /// </returns>
        public static IExtras AsIExtras(this object extraObject)
        {
            // This is a hard cast. A non-IExtras object throws InvalidCastException, and null
            // comes back as null.
            return (IExtras)extraObject;
        }
    }    
}
