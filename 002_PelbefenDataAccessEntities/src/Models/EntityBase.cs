/*
 * Abstract base giving derived entities a Guid Id primary key.
 */
using Pelbefen.Utilities.Others;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    
    public abstract class EntityBase : IEntityBase
    {
        public Guid Id { get; set; }
    }
}
