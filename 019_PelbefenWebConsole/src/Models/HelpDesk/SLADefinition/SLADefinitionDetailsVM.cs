/*
 * Holds an optional SLA definition together with four SLA condition grids, one each for start,
 * pause, reset and stop conditions. The grids are non-nullable but start as default!, so code that
 * builds this model has to assign all four.
 */
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.HelpDesk.SLACondition;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;


public class SLADefinitionDetailsVM
{
    public SLADefinitionVM? SLA { get; set; }

    public SLAConditionGridVM SLAConditionsStartGrid { get; set; } = default!;
    public SLAConditionGridVM SLAConditionsPauseGrid { get; set; } = default!;
    public SLAConditionGridVM SLAConditionsResetGrid { get; set; } = default!;
    public SLAConditionGridVM SLAConditionsStopGrid { get; set; } = default!;

}
