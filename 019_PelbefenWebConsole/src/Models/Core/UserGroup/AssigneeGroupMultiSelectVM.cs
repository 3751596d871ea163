/*
 * Multi-select of user groups whose Ajax source calls the AllForList action on UserGroups, always
 * passing route value type 0.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using System;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class AssigneeGroupMultiSelectVM : UserGroupMultiSelectVM
{
    public AssigneeGroupMultiSelectVM(string key) : base(key)
    {
    }
    public override AjaxDataSource DataSource { get; set; } = new("AllForList", "UserGroups", routeData: new { type = 0 });
}
