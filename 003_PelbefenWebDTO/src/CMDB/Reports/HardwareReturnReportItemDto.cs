/*
 * One row of a hardware return report, naming the asset by id, type, name, serial and inventory
 * number, the person by id, name and cost center, and the return date.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Reports
{
    public class HardwareReturnReportItemDto : BaseDto
    {
        public Guid AssetId { get; set; }

        public string AssetType { get; set; }

        public string AssetName { get; set; }

        public string AssetSerialNo { get; set; }

        public string AssetInventoryNo { get; set; }

        public Guid PersonId { get; set; }

        public string PersonName { get; set; }

        public string PersonCostCenter { get; set; }

        public DateTime ReturnDate { get; set; }
    }
}
