using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    /// <summary>
    /// Modal for choosing a condition type for an SLA. It offers the rule condition types that an
    /// SLA condition can hold: those whose number is a member of SLAConditionType.
    /// </summary>
    public class SelectSLAConditionTypeVM : ModalContentVM
    {
        public List<RuleConditionTypeVM> ConditionTypes { get; set; }

        [Required(ErrorMessage = "No SLA condition type selected!")]
        public int? SelectedSLAConditionTypeId { get; set; }

        public SelectSLAConditionTypeVM() : base("SLAConditions/SelectSLAConditionTypeView")
        {
        }

        public SelectSLAConditionTypeVM(IStringLocalizer localizer) : base("SLAConditions/SelectSLAConditionTypeView")
        {
            HashSet<int> slaConditionTypes = Enum.GetValues<SLAConditionType>().Select(type => (int)type).ToHashSet();
            ConditionTypes = Enum.GetValues<RuleConditionType>()
                .Where(type => slaConditionTypes.Contains((int)type))
                .Select(type => new RuleConditionTypeVM(type, localizer))
                .ToList();
        }
    }
}
