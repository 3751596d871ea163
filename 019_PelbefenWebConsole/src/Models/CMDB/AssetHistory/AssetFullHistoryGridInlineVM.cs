/*
 * Wraps one asset history row for the grid: the DTO's asset is turned into an AssetGridInlineVM,
 * and its numeric operation type and its date are copied over. A DTO is the only way to build this
 * model.
 */
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetHistory
{
    public class AssetFullHistoryGridInlineVM
    {
        public AssetGridInlineVM Asset { get; set; }

        [Display(Name = "Operation type")]
        public int OperationType { get; set; }

        [Display(Name = "Operation date")]
        public DateTime? OperationDate { get; set; }

        public AssetFullHistoryGridInlineVM(AssetFullHistoryGridInlineDto dto)
        {
            Asset = new AssetGridInlineVM(dto.Asset);
            this.OperationType = dto.OperationType;
            this.OperationDate = dto.OperationDate;
        }
    }
}
