using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.DralaDex.Commands
{
    /// <summary>
    /// Replaces the license of an existing instance identified by DralaDexId.
    /// </summary>
    public class UpdateDralaDexLicenseCommand : Command
    {
        public Guid DralaDexId { get; set; }
        public string License { get; set; }
        public string DefaultUserPassword { get; set; }
    }
}
