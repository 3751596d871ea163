/*
 * Lists the kinds of test a user condition can make, from role and group membership to
 * organization attributes and email address. Values run from 0 to 17 with no gaps, and each member
 * has a Display name equal to its identifier.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk
{
    public enum UserConditionType
    {
        /// <summary>
        /// UserHasRole and UserIsAgent share their names with RuleConditionType members but not
        /// their numbers (0 and 5 here, 30 and 37 there), so map between the enums by name.
        /// </summary>
        [Display(Name = "UserHasRole")]
        UserHasRole = 0,

        [Display(Name = "UserHasGroup")]
        UserHasGroup = 1,

        [Display(Name = "IsUser")]
        IsUser = 2,

        [Display(Name = "UserHasJobTitle")]
        UserHasJobTitle = 3,

        [Display(Name = "UserFromOrganization")]
        UserFromOrganization = 4,

        [Display(Name = "UserIsAgent")]
        UserIsAgent = 5,

        [Display(Name = "UserFromDepartment")]
        UserFromDepartment = 6,

        [Display(Name = "UserFromLocation")]
        UserFromLocation = 7,

        [Display(Name = "UserFromOrganizationalStructure")]
        UserFromOrganizationalStructure = 8,

        [Display(Name = "UserFromCompany")]
        UserFromCompany = 9,

        [Display(Name = "UserHasSubordinates")]
        UserHasSubordinates = 10,

        [Display(Name = "UserWithBitAttributeValue")]
        UserWithBitAttributeValue = 11,

        [Display(Name = "UserIsManagerOfAnyLocationStructure")]
        UserIsManagerOfAnyLocationStructure = 12,

        [Display(Name = "UserIsManagerOfAnyOrganizationalStructure")]
        UserIsManagerOfAnyOrganizationalStructure = 13,

        /// <summary>
        /// The bit, numeric and dictionary attribute conditions sit at 14 to 16, in the same order
        /// RuleConditionType uses at 34 to 36.
        /// </summary>
        [Display(Name = "UserFromOrganizationBitAttribute")]
        UserFromOrganizationBitAttribute = 14,

        [Display(Name = "UserFromOrganizationNumericAttribute")]
        UserFromOrganizationNumericAttribute = 15,

        [Display(Name = "UserFromOrganizationDictionaryAttribute")]
        UserFromOrganizationDictionaryAttribute = 16,

        [Display(Name = "UserEmailAddress")]
        UserEmailAddress = 17
    }
}
