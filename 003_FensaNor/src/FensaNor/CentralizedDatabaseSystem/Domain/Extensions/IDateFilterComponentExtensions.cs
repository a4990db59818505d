using FensaNor.CentralizedDatabaseSystem.Domain.Filters;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="IDateFilterComponent"/> interface.
    /// </summary>
    public static class IDateFilterComponentExtensions
    {
        /// <summary>
        /// Converts an <see cref="object"/> instance to an <see cref="IDateFilterComponent"/> instance.
        /// </summary>
        /// <param name="entity">The object to convert.</param>
        /// <returns>
        /// An instance of <see cref="IDateFilterComponent"/> representing the given object.
        /// </returns>
        public static IDateFilterComponent? AsIDateFilterComponent(this object entity)
        {
            // The soft cast returns null for objects that do not implement IDateFilterComponent,
            // so callers must check the result before using it.
            return entity as IDateFilterComponent;
        }
    }
}
