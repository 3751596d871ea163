/*
 * Defines permission models for a grid and a tree. PermissionVM forms a tree through Children and
 * can walk it or convert it into a Kendo tree view item, with DisplayName localized when a
 * localizer is set. PermissionNodeVM carries the same data plus node state flags. PermissionGridVM
 * shows a list of PermissionVM held in memory.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.Permission;


public class PermissionGridVM : GridReportVM<PermissionVM> {
    /// <summary>
    /// Rows come from the list passed in and are held locally, not fetched by Ajax.
    /// </summary>
    public PermissionGridVM(List<PermissionVM> model) : base("PermissionTree") {

        DataSource = new LocalGridDataSource(model);

    }

    public override IEnumerable<GridColumn> GetColumns() {
        yield return new GridDataColumn("Name");
        yield return new GridDataColumn("Code");
        yield return new GridDataColumn("DisplayName");
        yield return new GridDataColumn("Description");
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}


public class PermissionNodeVM {
    public bool expanded { get; set; } = true;
    public bool @checked { get; set; } = true;
    public bool hasChildren { get; set; }
    public bool hasCheckedChildren { get; set; }
    public bool enabled { get; set; } = true;
    public IHtmlLocalizer Localizer { get; set; }
    public string id { get { return Id.ToString(); } }

    public System.Guid Id { get; set; }
    public System.Guid? ParentId { get; set; }
    public List<PermissionVM> Children { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Looks up Name in the localizer when one is set, so the raw name is the lookup key. With no
    /// localizer, the name is shown unchanged.
    /// </summary>
    public string DisplayName {
        get {
            if (Localizer != null)
                return Localizer[Name].Value;
            return Name;
        }
    }
}


public class PermissionVM : Pelbefen.Utilities.Others.IIdentifiable<System.Guid> {
    public IHtmlLocalizer Localizer { get; set; }

    public System.Guid Id { get; set; }
    public System.Guid? ParentId { get; set; }
    public List<PermissionVM> Children { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string DisplayName {
        get {
            if (Localizer != null)
                return Localizer[Name].Value;
            return Name;
        }
    }

    /// <summary>
    /// Depth-first, pre-order walk: the action runs on a node before any of its children. Every
    /// node reached must have a non-null Children list, because the loop does not check for null.
    /// </summary>
    public void Traverse(Action<PermissionVM> action) {
        action.Invoke(this);
        foreach (var item in Children)
            item.Traverse(action);
    }


    /// <summary>
    /// Recursively builds the Kendo tree, using DisplayName as the text, so labels follow the
    /// localizer set on each node.
    /// </summary>
    public Kendo.Mvc.UI.TreeViewItemModel GetTreeViewItemModel() {
        var item = new Kendo.Mvc.UI.TreeViewItemModel { Id = Id.ToString(), Text = DisplayName };
        foreach (var c in Children) {
            item.Items.Add(c.GetTreeViewItemModel());
        }
        return item;
    }
}
