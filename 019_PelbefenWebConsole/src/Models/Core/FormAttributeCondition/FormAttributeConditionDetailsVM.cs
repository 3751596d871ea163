/*
 * Gathers what a view needs to show a form attribute's conditions. That means the conditions grid,
 * filter data, an optional selection preview grid, sub-attributes and the form id, plus a choice
 * between a plain and a tree grid layout.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition;

public class FormAttributeConditionDetailsVM
{
    public FormAttributeConditionGridVM Grid{ get; set; }
    
    public IFilter DataFilter { get; set; }
    public string DataFilters { get; set; }
    public Guid? SelectionViewDefinitionId { get; set; }
    public Guid FormId { get; set; }
    public List<FormAttributeVM> SubAttributes { get; set; }
    public IGridReport SelectionPreviewGrid { get; set; }
    
    /// <summary>
    /// Can be set only from inside this assembly.
    /// </summary>
    public Guid? ParentAttributeId { get; internal set; }
    
    public FormAttributeConditionGridType GridType { get; set; }

    
    /// <summary>
    /// Selects whether the conditions are shown as a flat grid or a tree grid.
    /// </summary>
    public enum FormAttributeConditionGridType
    {
        Grid,
        TreeGrid
    }
}
