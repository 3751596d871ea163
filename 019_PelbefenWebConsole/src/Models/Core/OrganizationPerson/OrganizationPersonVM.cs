/*
 * Read model for one person's membership in an organization. Each referenced id is paired with its
 * display name, and the two structures also carry a full path name. Among the nullable ids, only
 * OrganizationId is required.
 */
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.Core.OrganizationPerson;

public class OrganizationPersonVM {
    public Guid Id { get; set; }


    [Display(Name = "JobTitle")]
    public string JobTitle { get; set; }

    /// <summary>
    /// Nullable so a missing selection is null and fails the Required check, rather than binding as
    /// Guid.Empty.
    /// </summary>
    [Display(Name = "Organization")]
    [Required(ErrorMessage = "Organization is required!")]
    public Guid? OrganizationId { get; set; }
    public string OrganizationName { get; set; }

    [Display(Name = "Organizational structure")]
    public Guid? OrganizationalStructureId { get; set; }
    public string OrganizationalStructureName { get; set; }
    public string OrganizationalStructureFullPathName { get; set; }

    [Display(Name = "Location structure")]
    public Guid? LocationStructureId { get; set; }
    public string LocationStructureName { get; set; }
    public string LocationStructureFullPathName { get; set; }

    [Required(ErrorMessage = "Organization person required!")]
    public Guid PersonId { get; set; }

    public string PersonFullName { get; set; }

    [Display(Name = "Manager")]
    public Guid? ManagerId { get; set; }
    public string ManagerFullName { get; set; }

    [Display(Name = "Department")]
    public string Department { get; set; }

    [Display(Name = "Location")]
    public string Location { get; set; }

    [Display(Name = "Company")]
    public string Company { get; set; }

    [Display(Name = "Cost center")]
    public string CostCenter { get; set; }

    /// <summary>
    /// The manager group has no label attribute and carries a ready-made display value in place of
    /// a name.
    /// </summary>
    public Guid? ManagerGroupId { get; set; }
    public string ManagerGroupDisplayValue { get; set; }

    public string Country { get; set; }
}
