/*
 * Marks types identified by a settable long Id.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

public interface IEntity
{
    long Id { get; set; }
}
