/*
 * Holds the name and optional date of the last seeding run. LastSeedingName is non-nullable, while
 * the date may be null.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DataSeedingEF : HorizonEntityBase
    {
        public string LastSeedingName { get; set; }
        public DateTime? LastSeedingDate { get; set; }
    }
}
