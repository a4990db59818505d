/*
 * Property attribute holding a nested path, possibly null, set at construction and readable but
 * not changeable afterwards.
 */
using System;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MapsToNestedPropertyAttribute : Attribute
    {
        public string? NestedPath { get; }
        public MapsToNestedPropertyAttribute(string? nestedPath)
        {
            NestedPath = nestedPath;
        }
    }
}
