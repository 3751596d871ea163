/*
 * Numbering settings for warehouse documents. Each document kind has a last-used auto number, and
 * most kinds also have a required mask. The counters carry no validation attributes.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class WarehouseDocumentConfigurationVM
    {
        /// <summary>
        /// The general counter has no mask here, unlike the GRN, IGRN, IGIN, IT and ST counters
        /// that follow.
        /// </summary>
        public int LastWarehouseDocumentAutoNumber { get; set; }
        public int LastWarehouseDocumentGRNAutoNumber { get; set; }
        public int LastWarehouseDocumentIGRNAutoNumber { get; set; }
        public int LastWarehouseDocumentIGINAutoNumber { get; set; }
        public int LastWarehouseDocumentITAutoNumber { get; set; }
        public int LastWarehouseDocumentSTAutoNumber { get; set; }

        /// <summary>
        /// This mask and the four below are declared nullable but Required, so null, empty or
        /// whitespace values fail validation.
        /// </summary>
        [Required]
        [Display(Name = "Goods received note (GRN) mask")]
        public string? WarehouseDocumentGRNMask { get; set; }

        [Required]
        [Display(Name = "Internal goods received note (IGRN) mask")]
        public string? WarehouseDocumentIGRNMask { get; set; }

        [Required]
        [Display(Name = "Internal goods issued note (IGIN) mask")]
        public string? WarehouseDocumentIGINMask { get; set; }

        [Required]
        [Display(Name = "Interbranch transfer note mask")]
        public string? WarehouseDocumentITMask { get; set; }

        [Required]
        [Display(Name = "Stocktaking note mask")]
        public string? WarehouseDocumentSTMask { get; set; }
    }
}
