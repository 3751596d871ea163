/*
 * Pairs a source attribute with a destination attribute and an update type for one synchronization
 * field rule. Each of the three is kept as an id and a label, and both share one display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceAttributePairVM
    {
        [Display(Name = "Source attribute")]
        public string SourceAttributeId { get; set; }

        [Display(Name = "Source attribute")]
        public string SourceAttributeLabel { get; set; }

        [Display(Name = "Destination attribute")]
        public string DestinationAttributeId { get; set; }

        [Display(Name = "Destination attribute")]
        public string DestinationAttributeLabel { get; set; }


        [Display(Name = "Type of updating")]
        public string TypeOfRewritingId { get; set; }

        [Display(Name = "Type of updating")]
        public string TypeOfRewritingLabel { get; set; }
    }
}
