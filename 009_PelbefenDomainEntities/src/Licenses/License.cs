/*
 * Describes a named license that can point to a license type and a software product through
 * nullable ids. It has no constructor that assigns Id, unlike LicenseType or LicenseInventory.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.Licenses
{
    public class License : BaseModel
    {
        /// <summary>
        /// Name of the license
        /// </summary>
        public string Name { get; set; }

        public Guid? LicenseTypeId { get; set; }
        public LicenseType LicenseType { get; set; }

        public Guid? SoftwareProductId { get; set; }
        public SoftwareProduct SoftwareProduct { get; set; }
    }
}
