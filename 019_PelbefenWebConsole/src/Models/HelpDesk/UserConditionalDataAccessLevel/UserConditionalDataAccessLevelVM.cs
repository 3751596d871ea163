/*
 * Carries one access level entry of a conditional data access group: its name, optional
 * description, DataAccessLevelType, optional granted and denied text, and the user conditional
 * group Id.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;

public class UserConditionalDataAccessLevelVM
{
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; } = default!;

    public string? Description { get; set; }

    [Display(Name = "AccessType")]
    public DataAccessLevelType AccessLevelType { get; set; }

    public string? AccessGranted { get; set; }
    public string? AccessDenied { get; set; }

    public Guid UserConditionalGroupId { get; set; }
}
