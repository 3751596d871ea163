/*
 * Carries a custom attribute's name and value for display; the second constructor copies both from
 * the DTO and the parameterless one leaves them null.
 */
using wdtoVM = Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization
{
    public class VCustomAttributeValueVM
    {
        public VCustomAttributeValueVM() { }

        public VCustomAttributeValueVM(wdtoVM.VCustomAttributeValueDto dto)
        {
            Name = dto.Name;
            Value = dto.Value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
