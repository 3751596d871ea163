/*
 * A minimal SLA condition row for the SLA condition grid: id, name, and the condition and action
 * types as integer codes.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    public class SLAConditionVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        public int ConditionType { get; set; }
        public int? ActionType { get; set; }
    }
}
