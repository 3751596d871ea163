/*
 * Pairs a manager with a deputy person. ManagerId is required while DeputyId is nullable, so a row
 * may name no deputy, and IsTemporal is a separate flag.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DeputyManagerEF : HorizonEntityBase
    {
        public Guid ManagerId { get; set; }
        public virtual PersonEF Manager { get; set; }

        public Guid? DeputyId { get; set; }
        public virtual PersonEF Deputy { get; set; }

        public bool IsTemporal { get; set; }
    }
}
