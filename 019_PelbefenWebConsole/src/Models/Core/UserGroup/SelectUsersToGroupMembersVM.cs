/*
 * Person multi-select modal whose chosen people target several user groups at once. UserGroupIds
 * stays null until it is set or bound.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class SelectUsersToGroupMembersVM : SelectMultiplePersonVM
{
    public SelectUsersToGroupMembersVM() : base("UserGroups/SelectUserGroupMembersForGroupsView")
    {

    }
    public List<Guid> UserGroupIds { get; set; }
}
