/*
 * Entity Framework entity defining a custom attribute by its name and integer data type,
 * optionally limited to an object type.
 */
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VCustomAttributeEF : HorizonEntityBase
    {
        public string Name { get; set; } = null!;
        public int DataType { get; set; }
        public int? ObjectType { get; set; }
        public string? IdentificationKey { get; set; }
    }
}
