/*
 * Holds one audit entry for display: which column of which table and record changed, when, and its
 * value before and after, each labelled through Display attributes.
 */
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.Core
{
    public class AuditDetailVM
    {
        public Guid Id { get; set; }

        public Guid TransactionId { get; set; }

        [Display(Name = "Operation date")]
        public DateTime OperationDate { get; set; }

        [Display(Name = "Modified table")]
        public string ModifiedTable { get; set; }

        [Display(Name = "Modified column")]
        public string ModifiedColumn { get; set; }

        /// <summary>
        /// Guid of the changed row, read together with ModifiedTable.
        /// </summary>
        [Display(Name = "Modified record")]
        public Guid ModifiedRecord { get; set; }

        [Display(Name = "Old value")]
        public string OldValue { get; set; }

        [Display(Name = "New value")]
        public string NewValue { get; set; }


    }
}
