/*
 * Grid of a person's access permissions. It reuses the CI relation grid and changes only where its
 * rows come from.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Person;

public class AccessPermissionsGridVM : CIRelationGridVM
{
    private Guid? personId;
    public AccessPermissionsGridVM(bool editable) : base()
    {

    }

    public AccessPermissionsGridVM(Guid? personId = null) : base()
    {
        this.personId = personId;
    }

    /// <summary>
    /// The data request carries personId, which stays null when no person was given.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("AllAccessPermissionsForGrid", "CIRelations", new { personId = personId }, "");
}
