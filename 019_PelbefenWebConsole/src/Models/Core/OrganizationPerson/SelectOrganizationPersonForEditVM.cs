/*
 * Modal model for choosing which of a person's organization memberships to edit. Both constructors
 * use the same selection view, and one of them also fixes the person.
 */
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.Core.OrganizationPerson;

public class SelectOrganizationPersonForEditVM : ModalContentVM {

    /// <summary>
    /// Nullable so that an empty choice fails the Required check.
    /// </summary>
    [Display(Name = "Organization")]
    [Required(ErrorMessage = "Organization is required!")]
    public Guid? SelectedOrganizationPersonId { get; set; }

    public Guid PersonId { get; set; }

    public SelectOrganizationPersonForEditVM() : base("OrganizationPerson/SelectOrganizationPersonView") {
    }

    public SelectOrganizationPersonForEditVM(Guid personId) : base("OrganizationPerson/SelectOrganizationPersonView") {
        PersonId = personId;
    }
}
