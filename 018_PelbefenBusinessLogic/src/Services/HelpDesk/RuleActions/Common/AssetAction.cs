/*
 * Fills asset placeholders in the recipients, subject and body of a helpdesk rule email. The main
 * overload loads the selected assets with a query built from the three texts. It also loads the
 * CMDB asset attribute definitions that have no system code. Then AssetPlaceholderReplacer expands
 * list templates and single-asset fields in the body and subject. Recipient tokens are resolved
 * through repository lookups: used-by from the first loaded asset, managed-by from that asset's
 * manager contacts, and the location-structure manager or group from the asset id given to the
 * constructor.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Subclasses supply the asset id and context; the protected properties have private setters, so a
/// subclass can read them but not reassign them.
/// </summary>
public abstract class AssetAction
{
    protected Guid assetId { get; private set; }
    protected DAOContext context { get; private set; }
    /// <summary>
    /// Placeholder stem handed to the replacer; recipient tokens are matched separately as full
    /// literals starting with @.
    /// </summary>
    protected const string defaultPlaceholderPrefix = "{Asset";
    protected AssetPlaceholderReplacer assetReplacer { get; private set; }
    
    public AssetAction(Guid assetId, DAOContext context)
    {
        this.assetId = assetId;
        this.context = context;
        
        assetReplacer = new AssetPlaceholderReplacer(context);
    }

    /// <summary>
    /// Wraps the email parameters in the field container, runs the main overload and copies the
    /// results back; IsGrouped and PreferSingleMailWithMultipleRecipients pass through unchanged
    /// from the input.
    /// </summary>
    public async Task<SendEmailAssetActionParams> ReplacePlaceholderFields(SendEmailAssetActionParams _params, List<Guid> assetIds)
    {
        AssetFieldsWithPlaceholders result = await ReplacePlaceholderFields(
            new AssetFieldsWithPlaceholders
            {
                To = _params.To,
                Subject = _params.Subject,
                Contents = _params.Contents,
                IncludeAttachments = _params.IncludeAttachments
            },
            assetIds);

        return new SendEmailAssetActionParams
        {
            To = result.To,
            Subject = result.Subject,
            Contents = result.Contents,
            IncludeAttachments = result.IncludeAttachments,
            IsGrouped = _params.IsGrouped,
            PreferSingleMailWithMultipleRecipients = _params.PreferSingleMailWithMultipleRecipients
        };
    }

    public async Task<AssetFieldsWithPlaceholders> ReplacePlaceholderFields(AssetFieldsWithPlaceholders fields, List<Guid> selectedAssetIds)
    {
        // To, Subject and Contents must be non-null: the ! only quiets nullable warnings, and a
        // null To would throw at the Contains check below.
        string to = fields.To!;
        string subject = fields.Subject!;
        string content = fields.Contents!;
        DataQuery query = AssetPlaceholderReplacer.BuildAssetGetDataQuery(content, subject, to);
       
        var assets = (await context.AssetRepository.GetAllAsync(selectedAssetIds, query)).Data;
        var attrDefDatas = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.CMDB, (int)Pelbefen.Shared.Common.BusinessObjectType.Asset, new DataQuery())).Data;
        // Only custom attributes are kept; definitions with a SystemAttributeCode take no part in
        // placeholder replacement.
        List<AttributeDefinition> attrDefs = attrDefDatas.Where(x => x.SystemAttributeCode == null).ToList();
        
        List<Contact> managedByEmails = new List<Contact>();
        // Manager contacts are fetched only when the managed-by token is present and the first
        // loaded asset has a manager.
        if (to.Contains("@{AssetManagedBy}") && assets.FirstOrDefault()?.ManagedById.HasValue  == true)
        {
            managedByEmails.AddRange(await GetEmailContacts(new() { assets.FirstOrDefault()!.ManagedById!.Value }));
        }

        //Replace between fields {Asset[FIELD_NAME]} First do the standard fields, because they will match longer string. (ex: {Asset} ... {AssetCode})
        content = await assetReplacer.ReplaceListTeplate("Assets", defaultPlaceholderPrefix, content, attrDefs, assets);
        // Single-asset placeholders use only the first loaded asset; with no asset loaded, null is
        // passed to the replacer.
        content = await assetReplacer.Replace(defaultPlaceholderPrefix, content, attrDefs, assets.FirstOrDefault());

        subject = await assetReplacer.ReplaceListTeplate("Assets", defaultPlaceholderPrefix, subject, attrDefs, assets);
        subject = await assetReplacer.Replace(defaultPlaceholderPrefix, subject, attrDefs, assets.FirstOrDefault());

        // With no selected asset loaded, Guid.Empty finds no user and the placeholders are removed.
        // The used-by lookups go by the first asset's id, not by the constructor's asset id.
        to = await ReplaceUsedByRecipientsPlaceholderFields(to, assets.FirstOrDefault()?.Id ?? Guid.Empty);
        to = ReplaceManagedByRecipientsPlaceholderFields(to, managedByEmails);
        // Unlike the used-by step, this one looks up the location structure by the constructor's
        // asset id.
        to = await ReplaceLocationStructureRecipientsPlaceholderFields(to);

        // The result carries only these four fields; the grouping flags are restored by the
        // wrapping overload.
        return new()
        {
            To = to,
            Contents = content,
            Subject = subject,
            IncludeAttachments = fields.IncludeAttachments
        };

    }

    /// <summary>
    /// @{AssetUsedBy} - replace with current ASSET Used By user email.
    /// @{AssetOldUsedBy} - replace with old ASSET Used By user email.
    /// </summary>
    /// <param name="to"></param>
    /// <param name="assetId"></param>
    /// <returns></returns>
    private async Task<string> ReplaceUsedByRecipientsPlaceholderFields(string to, Guid assetId)
    {
        // REPLACE ASSET USED BY
        if (string.IsNullOrEmpty(to))
        {
            // An empty or null To becomes an empty string rather than null.
            return string.Empty;
        }

        string result = to;

        if (result.Contains("@{AssetUsedBy}"))
        {
            Guid? usedById = await context.AssetRepository.GetUsedByIdByAssetId(assetId);

            if (usedById != null)
            {
                List<string> usedByEmails = await GetEmails(new() { usedById.Value });
                
                // GetEmails returns an empty list when the person has no email, and then the token
                // is replaced by nothing.
                result = result.Replace("@{AssetUsedBy}", string.Join(";", usedByEmails));
            }
            else
            {
                result = result.Replace("@{AssetUsedBy}", string.Empty);
            }
        }

        if (result.Contains("@{AssetOldUsedBy}"))
        {
            Guid? lastUsedById = await context.AssetRepository.GetLastOldUsedByIdByAssetId(assetId);

            if (lastUsedById != null)
            {
                List<string> lastUsedByEmails = await GetEmails(new() { lastUsedById.Value });

                result = result.Replace("@{AssetOldUsedBy}", string.Join(";", lastUsedByEmails));
            }
            else
            {
                result = result.Replace("@{AssetOldUsedBy}", string.Empty);
            }
        }

        return result;
    }

    /// <summary>
    /// @{EmailAssetLocationStructureManager} - Replace with email, which is set in CMDB item manager person card (Manager or Manage by)
    /// @{EmailAssetLocationStructureManagementGroup} Replace with email, which is set in User group card (CMDB item location STRUCTURE -> Administration group)
    /// </summary>
    /// <param name="to"></param>
    /// <returns></returns>
    private async Task<string> ReplaceLocationStructureRecipientsPlaceholderFields(string to)
    {

        if (string.IsNullOrEmpty(to))
        {
            return string.Empty;
        }

        string result = to;

        // The tests look at the original to, while the replacements build on result.
        if (to.Contains("@{EmailAssetLocationStructureManager}"))
        {
            Guid? entityManagerId = await context.AssetRepository.GetAssetLocationStructureManagedById(assetId);

            if (entityManagerId != null)
            {
                List<string> entityManagerEmails = await GetEmails([entityManagerId.Value]);

                // Returning here leaves both location tokens in the text, because the group step
                // below is skipped.
                if (entityManagerEmails.Count <= 0)
                {
                    return result;
                }

                // Only the first email is used, though GetEmails may return several.
                result = result.Replace("@{EmailAssetLocationStructureManager}", entityManagerEmails.First());
            }
        }

        // This check leaves out the @{...} wrapper, so any text containing the name enters the
        // branch; the replacements below still match only the full token.
        if (to.Contains("EmailAssetLocationStructureManagementGroup"))
        {
            Guid? entityUserGroupId = await context.AssetRepository.GetAssetLocationStructureManagedByUserGroupId(assetId);

            if (entityUserGroupId is Guid groupId)
            {
                string? groupEmail = await context.UserGroupRepository.GetUserGroupEmail(groupId);

                // A group email takes precedence; member emails are used only when the group has
                // none.
                if (!string.IsNullOrEmpty(groupEmail))
                {
                    result = result.Replace("@{EmailAssetLocationStructureManagementGroup}", groupEmail);
                    return result;
                }

                var personIds = await context.UserGroupRepository.GetUserGroupMemberPersonIds(groupId);
                if (personIds.Count > 0)
                {
                    var emails = await GetEmails(personIds);

                    if (emails.Count > 0)
                    {
                        // Member emails are joined with ';', so two members with a@x and b@x give
                        // 'a@x;b@x'.
                        result = result.Replace("@{EmailAssetLocationStructureManagementGroup}", string.Join(";",emails));
                        return result;
                    }
                }
            }
        }

        return result;
    }

    private async Task<List<string>> GetEmails(List<Guid> personIds)
    {
        List<string> replaceEmails = new List<string>();

        foreach (Guid personId in personIds)
        {
            string? mail = await context.PersonDAORepository.GetFirstPersonEmail(personId);

            if (!string.IsNullOrEmpty(mail) && !replaceEmails.Any(x => x.ToUpper() == mail.ToUpper()))
            {
                replaceEmails.Add(mail);
            }
        }
        return replaceEmails;
    }

    /// <summary>
    /// For each person, adds the first contact with a non-empty EmailAddress; persons without one
    /// add nothing, and a null list yields an empty result.
    /// </summary>
    private async Task<List<Contact>> GetEmailContacts(List<Guid> persons)
    {
        List<Contact> emails = new List<Contact>();

        if (persons == null)
        {
            return emails;
        }

        foreach (Guid personId in persons)
        {
            var personEmailAdresses = (await context.ContactRepository.GetAllForPersonAsync(personId))
                .Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));

            if (personEmailAdresses.Count() > 0)
            {
                emails.Add(personEmailAdresses.FirstOrDefault());
            }
        }
        return emails;
    }

    /// <summary>
    /// Loads the dictionary definition with its Values and returns the text of the value whose Id
    /// matches; it returns empty when either id is null or nothing matches.
    /// </summary>
    private async Task<string> GetDictionaryValue(Guid? id, Guid? valueId)
    {
        if (!id.HasValue || !valueId.HasValue)
        {
            return string.Empty;
        }

        var dicArgs = await context.DictionaryDefinitionRepository.GetAsync(id.Value, new DataQuery().AddWith("Values"));

        var dictDict = dicArgs.Data.FirstOrDefault();
        return dictDict?.Values.FirstOrDefault(x => x.Id == valueId)?.Value ?? string.Empty;
    }

    private string ReplaceManagedByRecipientsPlaceholderFields(string to, List<Contact> contacts)
    {
        if (string.IsNullOrEmpty(to))
        {
            return string.Empty;
        }

        string result = to;

        if (contacts != null && contacts.Count > 0) {
            // Only the first contact's address replaces the token; with no contacts the token
            // stays in the text.
            result = result.Replace("@{AssetManagedBy}", contacts.First().EmailAddress);
        }

        return result;
    }
}
