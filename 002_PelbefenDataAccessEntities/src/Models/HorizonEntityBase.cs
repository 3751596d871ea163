using Pelbefen.Utilities.Others;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Base for tenant-owned entities that carry both an Id and the DralaDexId tenant key.
    /// </summary>
    public abstract class HorizonEntityBase : IHorizonEntityBase
    {
        public Guid Id { get; set; }

        public Guid DralaDexId { get; set; }

        public DralaDexEF DralaDex { get; set; } = null!;
    }
}
