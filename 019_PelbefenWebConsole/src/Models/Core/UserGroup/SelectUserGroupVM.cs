/*
 * Modal form model for picking one user group and an assignee person. The caller chooses the
 * partial view, and AddNext is a bound flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class SelectUserGroupVM : ModalContentVM
{
    public SelectUserGroupVM(string contentPartialViewName) : base(contentPartialViewName)
    {
    }

    [Display(Name = "UserGroup")]
    public Guid? UserGroupId { get; set; }

    [Display(Name ="Assignee person")]
    public Guid? AssigneePersonId { get; set; }
    [Display(Name = "Add next")]
    public bool AddNext { get; set; }
}
