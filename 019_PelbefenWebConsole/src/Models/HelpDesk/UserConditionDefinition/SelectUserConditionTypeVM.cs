/*
 * Backs the step where a condition type is picked. It offers 18 UserConditionType entries, each
 * wrapped with the localizer so its label can be translated, and keeps the chosen id in
 * SelectedConditionTypeId. Both constructors pass the same string to ModalContentVM. Only the
 * localizer constructor fills ConditionTypes.
 */
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class SelectUserConditionTypeVM : ModalContentVM
{
    public List<UserConditionTypeVM> ConditionTypes { get; set; }

    /// <summary>
    /// Nullable, so an unselected value binds as null and Required rejects it; a non-nullable int
    /// would bind as 0 instead.
    /// </summary>
    [Display(Name = "Condition type")]
    [Required(ErrorMessage = "Condition type is required!")]
    public int? SelectedConditionTypeId { get; set; }

    /// <summary>
    /// Leaves ConditionTypes null, so a model built this way has no choices until the list is set.
    /// </summary>
    public SelectUserConditionTypeVM() : base("UserConditionDefinitions/SelectType")
    {

    }

    public SelectUserConditionTypeVM(IStringLocalizer localizer)
        : base("UserConditionDefinitions/SelectType")
    {
        // ToList runs the iterator once, and each of the 18 items holds the localizer, so its
        // DisplayName is translated each time it is read.
        ConditionTypes = GetAllConditionTypes(localizer).ToList();
    }

    /// <summary>
    /// The order of the yields is the order of the choices; a type added to UserConditionType
    /// appears only once a yield is added here.
    /// </summary>
    private IEnumerable<UserConditionTypeVM> GetAllConditionTypes(IStringLocalizer localizer)
    {
        yield return new(UserConditionType.UserHasRole, localizer);
        yield return new(UserConditionType.UserHasGroup, localizer);
        yield return new(UserConditionType.UserFromOrganization, localizer);
        yield return new(UserConditionType.UserFromOrganizationBitAttribute, localizer);
        yield return new(UserConditionType.UserFromOrganizationNumericAttribute, localizer);
        yield return new(UserConditionType.UserFromOrganizationDictionaryAttribute, localizer);
        yield return new(UserConditionType.IsUser, localizer);
        yield return new(UserConditionType.UserHasJobTitle, localizer);
        yield return new(UserConditionType.UserIsAgent, localizer);
        yield return new(UserConditionType.UserHasSubordinates, localizer);
        yield return new(UserConditionType.UserFromDepartment, localizer);
        yield return new(UserConditionType.UserFromLocation, localizer);
        yield return new(UserConditionType.UserFromOrganizationalStructure, localizer);
        yield return new(UserConditionType.UserFromCompany, localizer);
        yield return new(UserConditionType.UserWithBitAttributeValue, localizer);
        yield return new(UserConditionType.UserIsManagerOfAnyLocationStructure, localizer);
        yield return new(UserConditionType.UserIsManagerOfAnyOrganizationalStructure, localizer);
        yield return new(UserConditionType.UserEmailAddress, localizer);
    }
}
