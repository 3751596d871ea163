/*
 * A software product record with a name and an optional UniqueId. Id is not assigned in this
 * class.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.Licenses
{
    public class SoftwareProduct : BaseModel
    {
        public string Name { get; set; }

        public Guid? UniqueId { get; set; }
    }
}
