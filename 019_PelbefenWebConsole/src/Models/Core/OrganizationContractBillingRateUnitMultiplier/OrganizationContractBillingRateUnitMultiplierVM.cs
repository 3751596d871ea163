/*
 * Modal view model for editing a unit multiplier, pairing a required name or code with a decimal
 * work time to billing multiplier, and able to be filled from the matching DTO.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRateUnitMultiplier
{
    /// <summary>
    /// OrganizationContractBillingRateUnitMultiplier view model.
    /// </summary>
    /// <seealso cref="ModalContentVM" />
    public class OrganizationContractBillingRateUnitMultiplierVM : ModalContentVM
    {
        public OrganizationContractBillingRateUnitMultiplierVM() : base("OrganizationContractBillingRateUnitMultiplier/OrganizationContractBillingRateUnitMultiplierView")
        {
        }

        /// <summary>
        /// Calls the parameterless base constructor instead of passing a view path, and copies only
        /// Id, Code and Multiplier from the DTO.
        /// </summary>
        public OrganizationContractBillingRateUnitMultiplierVM(DTO.Core.OrganizationContractBillingRateUnitMultiplier.OrganizationContractBillingRateUnitMultiplierDto dto)
        {
            Id = dto.Id;
            Code = dto.Code;
            Multiplier = dto.Multiplier;
        }

        /// <summary>
        /// Non-nullable, so a new instance holds Guid.Empty until set.
        /// </summary>
        public Guid Id { get; set; }

        [Display(Name = "Name/Code")]
        [Required]
        public string Code { get; set; } = null!;

        [Display(Name = "Work time to billing multiplier")]
        public decimal Multiplier { get; set; }
    }
}
