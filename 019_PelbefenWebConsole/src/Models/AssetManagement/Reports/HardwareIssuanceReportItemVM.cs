/*
 * Row model for the hardware issuance report. It carries a Display label for each shown field and
 * can be filled from a HardwareIssuanceReportItemDto.
 */
using Pelbefen.Web.DTO.CMDB.Reports;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Reports
{

    public class HardwareIssuanceReportItemVM
    {
        /// <summary>
        /// Nullable, and the dto constructor never sets it, so rows built from a dto have a null
        /// Id.
        /// </summary>
        public Guid? Id { get; set; }
        public Guid AssetId { get; set; }
        [Display(Name = "Asset type")]
        public string AssetType { get; set; }
        [Display(Name = "Asset name")]
        public string AssetName { get; set; }
        [Display(Name = "Asset serial no")]
        public string AssetSerialNo { get; set; }
        [Display(Name = "Asset inventory no")]
        public string AssetInventoryNo { get; set; }
        /// <summary>
        /// AssetId and PersonId have no Display label. They are copied from the dto alongside the
        /// shown fields.
        /// </summary>
        public Guid PersonId { get; set; }
        [Display(Name = "Person name")]
        public string PersonName { get; set; }
        [Display(Name = "Person cost center")]
        public string PersonCostCenter { get; set; }
        [Display(Name = "Issuance date")]
        public DateTime IssuanceDate { get; set; }

        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public HardwareIssuanceReportItemVM() { }
        /// <summary>
        /// Copies the dto field by field under the same names. A new property on this model needs
        /// its own copy line here, or it stays at its default.
        /// </summary>
        public HardwareIssuanceReportItemVM(HardwareIssuanceReportItemDto dto) {
            this.AssetId = dto.AssetId;
            this.AssetType = dto.AssetType;
            this.AssetName = dto.AssetName;
            this.AssetSerialNo = dto.AssetSerialNo;
            this.AssetInventoryNo = dto.AssetInventoryNo;
            this.PersonId = dto.PersonId;
            this.PersonName = dto.PersonName;
            this.PersonCostCenter = dto.PersonCostCenter;
            this.IssuanceDate = dto.IssuanceDate;
        }
    }

}
