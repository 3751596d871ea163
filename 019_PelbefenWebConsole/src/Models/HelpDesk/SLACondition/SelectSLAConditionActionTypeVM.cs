/*
 * Backs the modal for choosing an SLA condition action type. The localized constructor offers
 * Start, Pause, Reset and Stop in that order. Each option names itself through the shared
 * localizer.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    public class SelectSLAConditionActionTypeVM : ModalContentVM
    {
        public List<SLAConditionTypeVM> ConditionTypes { get; set; }

        /// <summary>
        /// Nullable, so an empty selection binds as null and Required fails, instead of silently
        /// becoming 0.
        /// </summary>
        [Required(ErrorMessage = "No SLA condition action type selected!")]
        public int? SelectedSLAConditionActionTypeId { get; set; }

        /// <summary>
        /// Leaves ConditionTypes null; this is enough when only the posted selection is bound.
        /// </summary>
        public SelectSLAConditionActionTypeVM() : base("SLAConditions/SelectSLAConditionActionTypeView") { }

        public SelectSLAConditionActionTypeVM(IStringLocalizer<SharedResource> localizer) : base("SLAConditions/SelectSLAConditionActionTypeView")
        {
            ConditionTypes = new List<SLAConditionTypeVM>
            {
                new SLAConditionTypeVM(SLAConditionActionType.Start, localizer),
                new SLAConditionTypeVM(SLAConditionActionType.Pause, localizer),
                new SLAConditionTypeVM(SLAConditionActionType.Reset, localizer),
                new SLAConditionTypeVM(SLAConditionActionType.Stop, localizer)
            };
        }
    }
}
