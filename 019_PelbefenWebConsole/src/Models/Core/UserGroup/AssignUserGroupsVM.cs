/*
 * Modal form model that binds one assignee person and a list of user group ids. The base
 * constructor receives the UserGroups/AssignUserGroupsView partial.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class AssignUserGroupsVM : ModalContentVM
{
    public AssignUserGroupsVM() : base("UserGroups/AssignUserGroupsView")
    {
    }

    [Display(Name = "Assignee person")]
    public Guid AssigneePersonId { get; set; }
    [Display(Name = "User groups")]
    public List<Guid> UserGroups { get; set; }= [];
}
