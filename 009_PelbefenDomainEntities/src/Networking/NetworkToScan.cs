/*
 * Holds only a nullable Id and is used as the items of NetworksToScan.
 */
using System;

namespace Pelbefen.Domain.Entities.Networking
{
    public class NetworkToScan
    {
        public Guid? Id { get; set; }
    }
}
