/*
 * Links two NetworkHostInterface records as one connection. It has required ids for both ends and
 * optional discovery and last-seen times.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.Networking
{
	public class NetworkHostInterfaceConnection : BaseModel
	{
		public Guid NetworkHostInterface1Id { get; set; }
		
		public NetworkHostInterface NetworkHostInterface1 { get; set; }


		public Guid NetworkHostInterface2Id { get; set; }

		public NetworkHostInterface NetworkHostInterface2 { get; set; }

		public DateTime? DiscoveredAt { get; set; }

		public DateTime? LastSeenAt { get; set; }

	}
}
