/*
 * Pairs an SLA condition action type with a localized display name, looked up again on every read.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    public class SLAConditionTypeVM
    {
        /// <summary>
        /// Declared non-generic, but only assigned from IStringLocalizer&lt;SharedResource&gt;, so
        /// keys resolve against SharedResource.
        /// </summary>
        private IStringLocalizer localizer;

        public SLAConditionActionType Id { get; set; }

        /// <summary>
        /// Each known type maps to the key "SLAConditionType_" plus its name; Pause, for example,
        /// reads "SLAConditionType_Pause". Without a localizer, or for any other enum value, the
        /// result is an empty string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Id)
                {
                    case SLAConditionActionType.Start:
                        return localizer?["SLAConditionType_Start"].Value ?? "";
                    case SLAConditionActionType.Pause:
                        return localizer?["SLAConditionType_Pause"].Value ?? "";
                    case SLAConditionActionType.Reset:
                        return localizer?["SLAConditionType_Reset"].Value ?? "";
                    case SLAConditionActionType.Stop:
                        return localizer?["SLAConditionType_Stop"].Value ?? "";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Leaves Id at the enum's default value and the localizer null, so DisplayName returns an
        /// empty string.
        /// </summary>
        public SLAConditionTypeVM() { }

        /// <summary>
        /// Only the localizer is set; Id keeps its default until it is assigned.
        /// </summary>
        public SLAConditionTypeVM(IStringLocalizer<SharedResource> localizer)
        {
            this.localizer = localizer;
        }

        public SLAConditionTypeVM(SLAConditionActionType id, IStringLocalizer<SharedResource> localizer)
        {
            Id = id;
            this.localizer = localizer;
        }
    }
}
