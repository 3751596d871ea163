/*
 * Wraps a UserConditionType together with an optional localizer and turns the type into a
 * translated label. The label is built each time DisplayName is read, so it follows the localizer
 * held at that moment.
 */
using Pelbefen.Shared.Helpdesk;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class UserConditionTypeVM
{
    /// <summary>
    /// Stays null when the parameterless constructor is used, and DisplayName then gives "" for
    /// every type.
    /// </summary>
    private readonly IStringLocalizer _localizer;

    public UserConditionType Id { get; set; }
    /// <summary>
    /// Each known type maps to a fixed English key passed through the localizer; ?. and ?? turn a
    /// missing localizer into "". For example, Id UserHasRole with a localizer returns the value
    /// for "User in role". Any value not listed, including unnamed numbers cast to the enum, falls
    /// to "".
    /// </summary>
    public string DisplayName => Id switch
    {
        UserConditionType.UserHasRole => _localizer?["User in role"].Value ?? "",
        UserConditionType.UserHasGroup => _localizer?["User in group"].Value ?? "",
        UserConditionType.IsUser => _localizer?["Is user"].Value ?? "",
        UserConditionType.UserHasJobTitle => _localizer?["Job title"].Value ?? "",
        UserConditionType.UserFromOrganization => _localizer?["User from organization"].Value ?? "",
        UserConditionType.UserFromOrganizationBitAttribute => _localizer?["User from organization - bit attribute"].Value ?? "",
        UserConditionType.UserFromOrganizationNumericAttribute => _localizer?["User from organization - numeric attribute"].Value ?? "",
        UserConditionType.UserFromOrganizationDictionaryAttribute => _localizer?["User from organization - dictionary attribute"].Value ?? "",
        UserConditionType.UserIsAgent => _localizer?["User is agent"].Value ?? "",
        UserConditionType.UserHasSubordinates => _localizer?["User has subordinates"].Value ?? "",
        UserConditionType.UserFromDepartment => _localizer?["User from department"].Value ?? "",
        UserConditionType.UserFromLocation => _localizer?["User from location"].Value ?? "",
        UserConditionType.UserFromOrganizationalStructure => _localizer?["User from organizational structure"].Value ?? "",
        UserConditionType.UserFromCompany => _localizer?["User from company"].Value ?? "",
        UserConditionType.UserWithBitAttributeValue => _localizer?["User with bit attribute value"].Value ?? "",
        UserConditionType.UserIsManagerOfAnyLocationStructure => _localizer?["User is manager of any location structure"].Value ?? "",
        UserConditionType.UserIsManagerOfAnyOrganizationalStructure => _localizer?["User is manager of any organizational structure"].Value ?? "",
        UserConditionType.UserEmailAddress => _localizer?["User email address"].Value ?? "",
        _ => ""
    };

    /// <summary>
    /// Leaves both Id and the localizer at their defaults, so DisplayName is "" until a localizer
    /// is supplied.
    /// </summary>
    public UserConditionTypeVM()
    {
            
    }
    /// <summary>
    /// Id keeps the enum's default value here.
    /// </summary>
    public UserConditionTypeVM(IStringLocalizer localizer)
    {
        _localizer = localizer;
    }
    /// <summary>
    /// SelectUserConditionTypeVM builds its choices with this constructor.
    /// </summary>
    public UserConditionTypeVM(UserConditionType id, IStringLocalizer localizer) 
    {
        Id = id;
        _localizer = localizer;
    }
}
