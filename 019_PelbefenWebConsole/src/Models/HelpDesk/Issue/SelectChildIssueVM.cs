/*
 * Holds the choices of a modal that selects existing issues to relate to a parent issue: context,
 * cost center and type filters, a required list of issue ids, an add-as-parent flag, and the grid
 * and filter expression used for picking.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class SelectChildIssueVM : ModalContentVM
{
    public Guid ParentIssueId { get; set; }
    public Guid? RelationContextId { get; set; }
    public Guid? CostCenterId { get; set; }
    public Guid? IssueTypeId { get; set; }

    [Display(Name = "Issue")]
    [Required(ErrorMessage = "Issue is required!")]
    public List<Guid>? Issues { get; set; }

    public bool AddAsParent { get; set; }

    public IGridReport SelectGrid { get; set; }
    public string? FilterExpression { get; set; }

    public SelectChildIssueVM() : base("Issues/SelectChildIssueView")
    {
    }
}
