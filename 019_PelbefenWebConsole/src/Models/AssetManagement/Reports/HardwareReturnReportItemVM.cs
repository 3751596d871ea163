/*
 * Row model for the hardware return report. It carries a Display label for each shown field and
 * can be filled from a HardwareReturnReportItemDto.
 */
using Pelbefen.Web.DTO.CMDB.Reports;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Reports
{

    public class HardwareReturnReportItemVM
    {
        /// <summary>
        /// Not set by the dto constructor, so rows built from a dto keep a null Id.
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
        public Guid PersonId { get; set; }
        /// <summary>
        /// Labelled Person name, but the property is named ReturnPersonName. The return grid binds
        /// its person column to this name.
        /// </summary>
        [Display(Name = "Person name")]
        public string ReturnPersonName { get; set; }
        [Display(Name = "Person cost center")]
        public string PersonCostCenter { get; set; }
        [Display(Name = "Return date")]
        public DateTime ReturnDate { get; set; }

        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public HardwareReturnReportItemVM() { }
        public HardwareReturnReportItemVM(HardwareReturnReportItemDto dto) {
            this.AssetId = dto.AssetId;
            this.AssetType = dto.AssetType;
            this.AssetName = dto.AssetName;
            this.AssetSerialNo = dto.AssetSerialNo;
            this.AssetInventoryNo = dto.AssetInventoryNo;
            this.PersonId = dto.PersonId;
            // The dto's PersonName goes into ReturnPersonName, the only field copied under a
            // different name.
            this.ReturnPersonName = dto.PersonName;
            this.PersonCostCenter = dto.PersonCostCenter;
            this.ReturnDate = dto.ReturnDate;
        }
    }

}
