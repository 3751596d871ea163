/*
 * Flattens a CRU contract DTO into one grid row, copying each field and adding a formatted text
 * form of the subject value. The Display names become column captions.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.CRUContract;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class CRUContractInlineVM
    {
        public CRUContractInlineVM(CRUContractInlineDto dto)
        {
            Id = dto.Id;
            // The DTO's ContractNumber becomes Number, which is the field name the grid's "Number"
            // column binds to.
            Number = dto.ContractNumber;
            WithoutContractNumber = dto.WithoutContractNumber;
            DateOfConclusion = dto.DateOfConclusion;
            Status = dto.Status;
            Subject = dto.Subject;
            SubjectValue = dto.SubjectValue;
            OxStatus = dto.OxStatus;
            OxStatusChangeDate = dto.OxStatusChangeDate;
            CreatedByFullName = dto.CreatedByFullName;
            CreatedDate = dto.CreatedDate;
            UpdatedByFullName = dto.UpdatedByFullName;
            UpdatedDate = dto.UpdatedDate;
            OxOrdinalNumber = dto.OxOrdinalNumber;
            CRUSystemNumber = dto.CRUSystemNumber;
        }

        public Guid Id { get; set; }

        [Display(Name = "Number")]
        public string? Number { get; set; }

        [Display(Name = "Without contract number")]
        public bool WithoutContractNumber { get; set; }

        [Display(Name = "Date of conclusion")]
        public DateOnly DateOfConclusion { get; set; }

        [Display(Name = "Status")]
        public CRUContractStatus Status { get; set; }

        [Display(Name = "Subject")]
        public string? Subject { get; set; }

        [Display(Name = "Subject value")]
        public decimal? SubjectValue { get; set; }
        /// <summary>
        /// Shows two decimals followed by "ZŁ", with no thousands grouping. For example, 1234.5
        /// becomes "1234.50 ZŁ", and a null value becomes "-". The decimal separator follows the
        /// current culture.
        /// </summary>
        public string SubjectValueDisplay => SubjectValue != null ? $"{SubjectValue:0.00} ZŁ" : "-";

        [Display(Name = "Process status")]
        public CRUContractPelbefenStatus OxStatus { get; set; }

        [Display(Name = "Process status change date")]
        public DateTime? OxStatusChangeDate { get; set; }

        [Display(Name = "Created by")]
        public string? CreatedByFullName { get; set; }

        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }

        [Display(Name = "Updated by")]
        public string? UpdatedByFullName { get; set; }

        [Display(Name = "Updated date")]
        public DateTime? UpdatedDate { get; set; }

        [Display(Name = "Ordinal number")]
        public int? OxOrdinalNumber { get; set; }

        [Display(Name = "[CRU] System number")]
        public string? CRUSystemNumber { get; set; }
    }
}
