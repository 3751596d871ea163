/*
 * Modal model for choosing which kind of condition to add, built from the SelectConditionType view
 * path. One constructor picks the offered condition types from the kind of form. The other picks
 * them from a system attribute code. Each wraps every type with the same localizer, so the list
 * shows localized names. The chosen type comes back as SelectedConditionTypeId, which validation
 * requires. The parameterless constructor leaves ConditionTypes null.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition;

public class SelectFormAttributeConditionTypeVM : ModalContentVM
{
    public List<FormAttributeConditionType> ConditionTypes { get; set; }
    [Display(Name = "Condition type")]
    [Required(ErrorMessage = "Condition type is required!")]
    public int? SelectedConditionTypeId { get; set; }

    public SelectFormAttributeConditionTypeVM()
        : base("FormAttributeConditions/SelectConditionType")
    {
    }

    public SelectFormAttributeConditionTypeVM(IStringLocalizer localizer, int? formType = null)
       : base("FormAttributeConditions/SelectConditionType")
    {
        // ToList runs the local iterator at once, so the list is fixed when the constructor
        // returns.
        ConditionTypes = WhereIsAttributeUsedType(formType).ToList();

        // The parameter has the same name and value as the constructor's formType, while localizer
        // is captured from the enclosing constructor.
        IEnumerable<FormAttributeConditionType> WhereIsAttributeUsedType(int? formType)
        {
            // Example: a Document form gets its three document types and then
            // UserFromConditionalGroup, four entries in all. A null formType, or any value not
            // listed, falls to the default case.
            switch (formType)
            {
                case (int)Pelbefen.Shared.FormDefinitionType.Issue:
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCategory, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.UserHasRole, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomBitAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomDictionaryAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueAsset, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueConfigurationItem, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueReporterOrganization, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssuePriority, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueImpact, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCommunicationChannel, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueWorkLogType, localizer);
                    break;

                case (int)Pelbefen.Shared.FormDefinitionType.Document:
                    yield return new FormAttributeConditionType(RuleConditionType.DocumentCustomBitAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.DocumentCustomDictionaryAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.DocumentType, localizer);
                    break;

                // Issue change forms get the issue status type plus the issue bit and dictionary
                // attribute types.
                case (int)Pelbefen.Shared.FormDefinitionType.IssueChange:
                    yield return new FormAttributeConditionType(RuleConditionType.IssueStatus, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomBitAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomDictionaryAttribute, localizer);
                    break;

                // Organization forms reuse the issue dictionary attribute type next to the
                // organization type.
                case (int)Pelbefen.Shared.FormDefinitionType.Organization:
                    yield return new FormAttributeConditionType(RuleConditionType.OrganizationType, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomDictionaryAttribute, localizer);
                    break;

                // Asset and CI forms reuse the issue bit and dictionary attribute types.
                case (int)Pelbefen.Shared.FormDefinitionType.AssetCI:
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomBitAttribute, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCustomDictionaryAttribute, localizer);
                    break;

                // License inventory forms get only AssetState before the shared last entry.
                case (int)Pelbefen.Shared.FormDefinitionType.LicenseInventory:
                    yield return new FormAttributeConditionType(RuleConditionType.AssetState, localizer);
                    break;

                // Null or unlisted form types get issue category and issue status, so the result
                // for them has three entries.
                default:
                    yield return new FormAttributeConditionType(RuleConditionType.IssueCategory, localizer);
                    yield return new FormAttributeConditionType(RuleConditionType.IssueStatus, localizer);
                    break;
            }

            // Each break only leaves the switch, so this entry is still yielded and every list
            // from this constructor ends with the dynamic group type.
            yield return new FormAttributeConditionType(RuleConditionType.UserFromConditionalGroup, localizer);
        }
    }

    /// <summary>
    /// Offers condition types fitting one system attribute instead of a whole form kind.
    /// </summary>
    public SelectFormAttributeConditionTypeVM(IStringLocalizer localizer, Guid systemAttributeCode)
           : base("FormAttributeConditions/SelectConditionType")
    {
        ConditionTypes = CurrentConditionTypes(systemAttributeCode).ToList();

        IEnumerable<FormAttributeConditionType> CurrentConditionTypes(Guid systemAttributeCode)
        {
            // The two checks are independent, and a code matching neither adds nothing here.
            // Example: IssueAssets gives IssueAsset, then the bit and dictionary types, three
            // entries.
            if(systemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
                yield return new FormAttributeConditionType(RuleConditionType.IssueConfigurationItem, localizer);

            if (systemAttributeCode == SystemAttributeCode.IssueAssets)
                yield return new FormAttributeConditionType(RuleConditionType.IssueAsset, localizer);

            // Every code ends with the issue bit and dictionary types. Unlike the form-type list,
            // no dynamic group entry is added.
            yield return new FormAttributeConditionType(RuleConditionType.IssueCustomBitAttribute, localizer);
            yield return new FormAttributeConditionType(RuleConditionType.IssueCustomDictionaryAttribute, localizer);
        }
    }
}
