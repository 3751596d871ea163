/*
 * Base holding the DralaDex tenant key and its required navigation.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class HorizonBase : IHorizonBase
    {
        public Guid DralaDexId { get; set; }

        public DralaDexEF DralaDex { get; set; } = null!;
    }
}
