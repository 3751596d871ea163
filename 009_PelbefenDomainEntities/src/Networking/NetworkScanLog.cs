/*
 * Records one scan run: a start time and optional end time, integer scan type and progress values,
 * and the network definition involved. The constructor assigns a new Guid.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.Networking
{
	public class NetworkScanLog : BaseModel
    {
		public NetworkScanLog()
		{
			Id = Guid.NewGuid();
		}

		public DateTime StartDate { get; set; } = default;

		public DateTime? EndDate { get; set; }

		public int ScanType { get; set; } = default;
		
		public int Progress { get; set; } = default;

		public Guid? NetworkDefinitionId { get; set; }

		public DataSources.NetworkDefinition NetworkDefinition { get; set; }
	}
}
