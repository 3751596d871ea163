/*
 * Person multi-select modal for adding members to the single user group named by UserGroupId,
 * using SelectUserGroupMemberView.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class SelectUserGroupMemberVM : SelectMultiplePersonVM
{
    public SelectUserGroupMemberVM() : base("UserGroups/SelectUserGroupMemberView")
    {
    }

    public Guid UserGroupId { get; set; }
}
