/*
 * Marks one scan for an agent by AgentId and ScanDate. The constructor assigns a new Guid Id.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class ScanFile : BaseModel
    {
        public ScanFile()
        {
            this.Id = Guid.NewGuid();
        }

        public Guid AgentId { get; set; }

        public DateTime ScanDate { get; set; }
    }
}
