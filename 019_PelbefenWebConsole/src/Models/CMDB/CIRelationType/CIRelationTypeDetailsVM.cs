/*
 * Pairs a CI relation type with the grid of its attributes, for the details page.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeDetailsVM
    {
        public CIRelationTypeVM CIRelationType { get; set; }
        public IGridReport CIRelationTypeAttributeGrid { get; set; }
    }
}
