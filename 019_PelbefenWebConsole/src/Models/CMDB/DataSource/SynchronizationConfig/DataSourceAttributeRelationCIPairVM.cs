/*
 * Describes one relationship rule: a source attribute, a relation type, a CI type, a separator
 * character and an update type, each held as an id plus a label. The source attribute and
 * separator fields are nullable and may be left empty; the other three are declared non-nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceAttributeRelationCIPairVM
    {
        [Display(Name = "Attribute source")]
        public string? SourceAttributeId { get; set; }

        [Display(Name = "Attribute source")]
        public string? SourceAttributeLabel { get; set; }

        [Display(Name = "Type of relation")]
        public string TypeOfRelationId { get; set; }

        [Display(Name = "Type of relation")]
        public string TypeOfRelationLabel { get; set; }


        [Display(Name = "Type of CI")]
        public string TypeOfCIId { get; set; }

        [Display(Name = "Type of CI")]
        public string TypeOfCILabel { get; set; }


        /// <summary>
        /// Nullable like the source attribute, and no default separator is set here.
        /// </summary>
        [Display(Name = "Separator character")]
        public string? SeparatorCharacterId { get; set; }

        [Display(Name = "Separator character")]
        public string? SeparatorCharacterLabel { get; set; }

        [Display(Name = "Type of updating")]
        public string TypeOfRewritingId { get; set; }

        [Display(Name = "Type of updating")]
        public string TypeOfRewritingLabel { get; set; }
    }
}
