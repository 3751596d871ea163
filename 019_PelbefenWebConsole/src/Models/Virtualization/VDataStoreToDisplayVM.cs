/*
 * Holds a datastore's name and optional configuration item id for display; the second constructor
 * copies both from the DTO and the parameterless one leaves them unset.
 */
using wdto = Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization
{
    public class VDataStoreToDisplayVM
    {
        public string Name { get; set; }
        public Guid? ConfigurationItemId { get; set; }

        public VDataStoreToDisplayVM() { }

        public VDataStoreToDisplayVM(wdto.VDataStoreToDisplayDto dto)
        {
            Name = dto.Name;
            ConfigurationItemId = dto.ConfigurationItemId;
        }
    }
}
