/*
 * Backs the modal for choosing the type of an SLA condition. The localized constructor lists 21
 * rule condition types, in the order the modal receives them. They include And and Or, and types
 * named for checkboxes, customer reminders, dates, true/false checks and field values. The choice
 * comes back as a nullable integer that validation requires.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    public class SelectSLAConditionTypeVM : ModalContentVM
    {
        /// <summary>
        /// Reuses RuleConditionTypeVM from rule conditions, so each option gets its name from that
        /// class and the localizer given here.
        /// </summary>
        public List<RuleConditionTypeVM> ConditionTypes { get; set; }

        /// <summary>
        /// Nullable, so a missing selection is null and fails Required instead of becoming 0.
        /// </summary>
        [Required(ErrorMessage = "No SLA condition type selected!")]
        public int? SelectedSLAConditionTypeId { get; set; }

        /// <summary>
        /// Leaves ConditionTypes null; this suits binding a posted selection.
        /// </summary>
        public SelectSLAConditionTypeVM() : base("SLAConditions/SelectSLAConditionTypeView")
        {
        }

        /// <summary>
        /// Takes a non-generic IStringLocalizer, unlike the action-type modal's
        /// IStringLocalizer&lt;SharedResource&gt;. Keys therefore resolve against whatever resource
        /// the caller's localizer targets.
        /// </summary>
        public SelectSLAConditionTypeVM(IStringLocalizer localizer) : base("SLAConditions/SelectSLAConditionTypeView")
        {
            // Only the types listed here are offered by this model. Adding or removing an entry
            // changes the available choices and their order.
            ConditionTypes = new List<RuleConditionTypeVM>
            {

                new RuleConditionTypeVM(RuleConditionType.And, localizer),
                new RuleConditionTypeVM(RuleConditionType.Or, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckCheckBoxIn, localizer),
                new RuleConditionTypeVM(RuleConditionType.CustomerHasSuppressedReminder, localizer),
                new RuleConditionTypeVM(RuleConditionType.CustomerHasSuppressedDailyPlanReminder, localizer),
                new RuleConditionTypeVM(RuleConditionType.CustomerHasReminderAtQueue, localizer),
                new RuleConditionTypeVM(RuleConditionType.CustomerHasReminderAtEquipment, localizer),
                new RuleConditionTypeVM(RuleConditionType.CustomerHasReminderAtDailyPlan, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckCheckBox, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckDateInThePast, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckDateInTheLastLessMin, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckDateInTheNextLessMin, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckDate, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckIfFalse, localizer),
                new RuleConditionTypeVM(RuleConditionType.CheckIfTrue, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldEmpty, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldNotEmpty, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldGreaterMin, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldLesserMin, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldChanged, localizer),
                new RuleConditionTypeVM(RuleConditionType.FieldChangedFrom, localizer)
            };
        }
    }
}
