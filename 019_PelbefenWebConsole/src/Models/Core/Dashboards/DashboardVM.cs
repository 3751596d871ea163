/*
 * Form model for creating or editing a dashboard in a modal, rendered with the view path passed to
 * the ModalContentVM base. It holds the dashboard's name and description, its flags, an optional
 * owner, module and system type code, and the ids of the linked user conditional groups and issue
 * categories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.Dashboards;

public class DashboardVM : ModalContentVM
{
    public Guid Id { get; set; }
    [Display(Name = "Name")]
    public string Name { get; set; }
    [Display(Name = "Description")]
    public string Description { get; set; }

    public Guid? UserIdentityId { get; set; }

    [Display(Name = "Template")]
    public bool IsTemplate { get; set; }
    public bool IsEdit { get; set; }
    [Display(Name = "Default")]
    public bool IsDefault { get; set; }
    [Display(Name = "IsAgent")]
    public bool IsAgent { get; set; }
    public bool IsUser { get; set; }
    public MHModule? Module { get; set; }
    public Guid? SystemTypeCode { get; set; }
    public bool CanBeTemplate { get; set; }
    [Display(Name = "User conditional groups")]
    public List<Guid> UserConditionalGroupIds { get; set; } = new();
    [Display(Name = "Issue categories")]
    public List<Guid> IssueCategoriesIds { get; set; } = new();


    public DashboardVM() : base("Dashboards/EditableDashboardView")
    {
    }


}
