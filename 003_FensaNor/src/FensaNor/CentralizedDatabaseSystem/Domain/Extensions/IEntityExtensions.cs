using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="IEntity"/> interface.
    /// </summary>
    public static class IEntityExtensions
    {
        /// <summary>
        /// Converts an <see cref="object"/> instance to an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="entity">The object to convert.</param>
        /// <returns>
        /// An instance of <see cref="IEntity"/> representing the given object.
        /// </returns>
        public static IEntity AsIEntity(this object entity)
        {
            // This is a hard cast. Non-IEntity objects throw InvalidCastException instead of
            // giving null.
            return (IEntity)entity;
        }

        /// <summary>
        /// Retrieves the most recent version of the given entity from a generic service and updates its properties accordingly.
        /// </summary>
        /// <typeparam name="TItem">The type of the entity, which must implement <see cref="IEntity"/>.</typeparam>
        /// <param name="entity">The entity to update.</param>
        /// <param name="service">The generic service used to fetch the latest entity.</param>
        /// <returns>
        /// A task containing the updated <see cref="IEntity"/> instance.
        /// </returns>
        public static async Task<IEntity> GetLatestAsync<TItem>(this TItem entity, IGenericService<TItem> service) where TItem : class, IEntity
        {
            // The latest values are fetched by the entity's current Id. The local object keeps its
            // identity and is overwritten in place.
            TItem? item = await service.GetByIdAsync(entity.Id);

            // Properties come from the runtime type, so members of a derived type are refreshed as
            // well.
            foreach (var property in entity.GetType().GetProperties().Where(p => p.CanWrite))
            {
                // Only writable properties are set; get-only properties are skipped. If the fetch
                // returns null, GetValue throws before anything is copied.
                property.SetValue(entity, property.GetValue(item));
            }

            return entity;
        }
    }
}
