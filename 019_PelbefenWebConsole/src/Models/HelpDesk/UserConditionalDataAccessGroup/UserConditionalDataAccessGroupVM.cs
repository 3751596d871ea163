/*
 * Holds one conditional data access group for editing in a modal, passes its view path to
 * ModalContentVM, and implements IPelbefenCloneable. Display attributes give the form labels, and
 * Name is required. The group refers to its user conditional group both by Id and through an
 * optional loaded model.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;

public class UserConditionalDataAccessGroupVM : ModalContentVM, IPelbefenCloneable
{
    public UserConditionalDataAccessGroupVM() : base("UserConditionalDataAccessGroups/EditableUserConditionalDataAccessGroupView")
    {
    }
    public Guid Id { get; set; }

    [Required]
    [Display(Name = "Name")]
    public string Name { get; set; } = default!;

    [Display(Name = "Description")]
    public string? Description { get; set; }

    [Display(Name = "Access level")]
    public AccessLevel AccessLevel { get; set; }

    [Display(Name = "User conditional group")]
    public Guid UserConditionalGroupId { get; set; }
    public UserConditionalGroupVM? UserConditionalGroup { get; set; }

    [Display(Name = "Accesses")]
    public string? AccessesDisplay => DataAccessLevels is null ? null : string.Join(", ", [.. DataAccessLevels.Select(x => x.Name)]);

    [Display(Name = "Accesses")]
    public List<UserConditionalDataAccessLevelVM> DataAccessLevels { get; set; } = default!;
}
