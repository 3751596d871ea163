/*
 * Lists the actions an SLA condition can take, Start through Stop, fixed at values 0 to 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk
{
    public enum SLAConditionActionType
    {
        [Display(Name = "Start")]
        Start = 0,

        [Display(Name = "Pause")]
        Pause = 1,

        [Display(Name = "Reset")]
        Reset = 2,

        [Display(Name = "Stop")]
        Stop = 3
    }
}
