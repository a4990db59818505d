using System;
using System.Linq;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for generic object manipulation.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies all readable and writable properties from the <paramref name="source"/> object to the <paramref name="target"/> object.
        /// </summary>
        /// <typeparam name="T">The type of the objects being copied.</typeparam>
        /// <param name="target">The target object to copy properties to.</param>
        /// <param name="source">The source object to copy properties from.</param>
        /// <exception cref="ArgumentNullException">Thrown when either <paramref name="source"/> or <paramref name="target"/> is <see langword="null"/>.</exception>
        public static void CopyFrom<T>(this T target, T source)
        {
            // Both arguments are checked before any copying, so a failure leaves the target
            // untouched.
            if (target == null || source == null)
                throw new ArgumentNullException("Source or Target cannot be null");


            // Only properties of the compile-time type T are read. When T is a base type or an
            // interface, extra members on the runtime type are not copied.
            var properties = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var property in properties)
            {
                // Get-only and set-only properties are skipped. Reference-typed values are
                // assigned by reference, so target and source then share those objects.
                if (property.CanWrite && property.CanRead)
                {
                    object value = property.GetValue(source);
                    property.SetValue(target, value);
                }
            }
        }
    }
}
