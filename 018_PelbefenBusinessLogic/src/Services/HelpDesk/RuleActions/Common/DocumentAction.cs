/*
 * Fills placeholders in the recipients, subject and body of document notifications with data from
 * one or more documents and the people and organizations linked to them. The public
 * ReplacePlaceholderFields overloads for email and SMS wrap their parameters in
 * DocumentFieldsWithPlaceholders and call the general overload, which loads the documents,
 * resolves email contacts and then rewrites each field. Recipient placeholders use the "@{...}"
 * and "+{...}" forms, while body and subject placeholders use "{...}" and an optional
 * "$Documents.Begin ... $Documents.End" repeat block. Derived actions supply the document id and
 * DAOContext through the constructor, and ClearSMSMessage flattens text for SMS delivery.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System.Text.RegularExpressions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Base class for document-specific actions (email, SMS, etc.).
/// Provides common placeholder replacement functionality.
/// </summary>
public abstract class DocumentAction {
    /// <summary>
    /// The document ID this action applies to.
    /// </summary>
    protected Guid documentId { get; private set; }
    /// <summary>
    /// The data access context for database operations.
    /// </summary>
    protected DAOContext context { get; private set; }

    /// <summary>
    /// Initializes a new instance of the DocumentAction class.
    /// </summary>
    /// <param name="documentId">The ID of the document this action applies to.</param>
    /// <param name="context">The data access context.</param>
    protected DocumentAction(Guid documentId, DAOContext context) {
        // Both values are set only here, as the setters are private; the custom-attribute step for
        // recipients always reads the attributes of this documentId, even when other ids are
        // selected.
        this.documentId = documentId;
        this.context = context;
    }

    /// <summary>
    /// Replaces placeholder fields in email parameters with actual document values.
    /// </summary>
    /// <param name="_params">The parameters containing placeholders.</param>
    /// <param name="documentIds">The document IDs.</param>
    /// <returns>The parameters with placeholders replaced.</returns>
    public async Task<SendDocumentEmailActionParams> ReplacePlaceholderFields(SendDocumentEmailActionParams _params, List<Guid> documentIds) {
        // The email fields are copied into the shared placeholder type so the general overload can
        // work on them, and the listed document ids are passed through unchanged.
        var result = await ReplacePlaceholderFields(new DocumentFieldsWithPlaceholders() {
            To = _params.To,
            Subject = _params.Subject,
            Contents = _params.Contents,
        }, documentIds);

        // IsGrouped and PreferSingleMailWithMultipleRecipients contain no placeholders, so they
        // are copied straight from the input.
        return new SendDocumentEmailActionParams() {
            To = result.To,
            Subject = result.Subject,
            Contents = result.Contents,
            IsGrouped = _params.IsGrouped,
            PreferSingleMailWithMultipleRecipients = _params.PreferSingleMailWithMultipleRecipients,
        };
    }

    /// <summary>
    /// Replaces placeholder fields in SMS parameters with actual document values.
    /// </summary>
    /// <param name="_params">The parameters containing placeholders.</param>
    /// <returns>The parameters with placeholders replaced.</returns>
    public async Task<SendDocumentSMSActionParams> ReplacePlaceholderFields(SendDocumentSMSActionParams _params) {
        // Phone numbers take the place of the recipient field, so "+{...}" placeholders in them
        // are filled; the subject is empty and comes back empty, and only this action's own
        // document is used.
        var result = await ReplacePlaceholderFields(new DocumentFieldsWithPlaceholders() {
            To = _params.PhoneNumbers,
            Subject = "",
            Contents = _params.Contents,
        }, new List<Guid>() { documentId });

        // The authorization settings and notification method are passed through unchanged; the
        // returned subject is discarded.
        return new SendDocumentSMSActionParams() {
            PhoneNumbers = result.To,
            Contents = result.Contents,
            NotificationMethod = _params.NotificationMethod,
            AuthorizationUser = _params.AuthorizationUser,
            AuthorizationPassword = _params.AuthorizationPassword,
        };
    }

    /// <summary>
    /// Replaces placeholder fields (patterns like {DocumentSender}, {DocumentRecipient}, etc.)
    /// with actual values from the document.
    /// </summary>
    /// <param name="fields">The fields containing placeholders.</param>
    /// <param name="selectedDocumentIds">The document IDs.</param>
    /// <returns>The fields with placeholders replaced with actual values.</returns>
    public async Task<DocumentFieldsWithPlaceholders> ReplacePlaceholderFields(DocumentFieldsWithPlaceholders fields, List<Guid> selectedDocumentIds) {
        // The three fields are copied into locals and rewritten step by step; the method returns a
        // new object and does not change its input.
        var to = fields.To;
        var subject = fields.Subject;
        var contents = fields.Contents;

        // The query tells the repository which navigation properties to include, based on which
        // placeholders occur in the three texts.
        var getDataQuery = BuildAssetGetDataQuery(contents, subject, to);
        var documents = (await context.DocumentRepository.GetAllAsync(selectedDocumentIds, getDataQuery)).Data;
        // Only document attribute definitions with no SystemAttributeCode are kept; these are the
        // custom attributes whose names may appear as "{Name}" in the subject and body.
        var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.DocumentManagement, (int)Pelbefen.Shared.Common.BusinessObjectType.Document, new DataQuery())).Data.Where(x => !x.SystemAttributeCode.HasValue).ToList();

        // Related assets are fetched one document at a time, and only when a recipient needs asset
        // users or managers.
        if (to.Contains("@{AssetUsedBy}") || to.Contains("@{AssetManagedBy}")) {
            foreach (var item in documents) {
                item.Assets = (await context.AssetRepository.GetAllRelatedWithDocument(item.Id)).Data;
            }
        }

        List<Contact>? DocumentUsedBy = null;

        // The UsedById values of all assets across every selected document are gathered, and
        // duplicates are removed before contacts are looked up, so each person yields at most one
        // address.
        if (to.Contains("@{AssetUsedBy}")) {
            var ids = new List<Guid>();

            documents.ForEach(x => {
                ids.AddRange(x.Assets.Where(y => y.UsedById.HasValue).Select(y => y.UsedById!.Value).ToList());
            });

            DocumentUsedBy = await GetEmailContacts(ids.ToList().Distinct().ToList());
        }

        List<Contact>? DocumentManagedBy = null;

        // This follows the same steps as the used-by block, but reads ManagedById.
        if (to.Contains("@{AssetManagedBy}")) {
            var ids = new List<Guid>();

            documents.ForEach(x => {
                ids.AddRange(x.Assets.Where(y => y.ManagedById.HasValue).Select(y => y.ManagedById!.Value).ToList());
            });

            DocumentManagedBy = await GetEmailContacts(ids.ToList().Distinct().ToList());
        }

        List<Contact>? DocumentSender = null;

        // Sender, recipient, their organizations and the author are taken from the first loaded
        // document only, even when several ids were selected.
        if (to.Contains("@{DocumentSender}") == true && documents.FirstOrDefault()?.SenderId != null)
            DocumentSender = await GetEmailContacts(new List<Guid>() { documents.FirstOrDefault()!.SenderId!.Value });

        List<Contact>? DocumentRecipient = null;

        if (to.Contains("@{DocumentRecipient}") == true && documents.FirstOrDefault()?.RecipientId != null)
            DocumentRecipient = await GetEmailContacts(new List<Guid>() { documents.FirstOrDefault()!.RecipientId!.Value });

        List<Contact>? DocumentSenderOrganization = null;

        if (to.Contains("@{DocumentSenderOrganization}") == true && documents.FirstOrDefault()?.SenderOrganizationId != null)
            DocumentSenderOrganization = await GetEmailContacts(new List<Organization>() { documents.FirstOrDefault()!.SenderOrganization! });

        List<Contact>? DocumentRecipientOrganization = null;

        if (to.Contains("@{DocumentRecipientOrganization}") == true && documents.FirstOrDefault()?.RecipientOrganizationId != null)
            DocumentRecipientOrganization = await GetEmailContacts(new List<Organization>() { documents.FirstOrDefault()!.RecipientOrganization! });

        List<Contact>? DocumentAuthor = null;

        if (to.Contains("@{DocumentAuthor}") == true && documents.FirstOrDefault()?.CreatedByUserId != null)
            DocumentAuthor = await GetEmailContacts(new List<Guid>() { (await context.PersonDAORepository.GetPersonIdByIdentity(documents.FirstOrDefault()!.CreatedByUserId!.Value)).GetValueOrDefault() });

        // TO Emails
        if (to.Contains("+{DocumentPhoneNumber}")) {
            // The document phone number is fetched for the first document and written into the
            // recipient text in place of "+{DocumentPhoneNumber}".
            var originalTo = to;
            var documentPhoneNumber = await context.DocumentRepository.GetDocumentPhoneNumber(documents.FirstOrDefault()!.Id);
            to = originalTo.Replace("+{DocumentPhoneNumber}", documentPhoneNumber);
        }

        // Asset placeholders expand to every matching address joined with ";", while the
        // single-person placeholders below take only the first contact's address; a placeholder
        // with no contact found stays in the text as written.
        to = ReplaceUsedByRecipientsPlaceholderFields(to, DocumentUsedBy);
        to = ReplaceManagedByRecipientsPlaceholderFields(to, DocumentManagedBy);
        to = ReplacePlaceholderFields(to, DocumentSender, "DocumentSender");
        to = ReplacePlaceholderFields(to, DocumentRecipient, "DocumentRecipient");
        to = ReplacePlaceholderFields(to, DocumentSenderOrganization, "DocumentSenderOrganization");
        to = ReplacePlaceholderFields(to, DocumentRecipientOrganization, "DocumentRecipientOrganization");
        to = ReplacePlaceholderFields(to, DocumentAuthor, "DocumentAuthor");

        // Contents & Subject
        contents = await ReplaceTextPlaceholderFields(contents, attributes, documents);

        subject = await ReplaceTextPlaceholderFields(subject, attributes, documents);

        // Any "+{AttributeName}" left in the recipients is filled from the custom attribute values
        // of this action's documentId.
        to = await ReplacePlaceholderFieldsForCustomAttributes(to);

        return new DocumentFieldsWithPlaceholders() {
            To = to,
            Contents = contents,
            Subject = subject,
        };
    }

    /// <summary>
    /// Replaces placeholder fields in text with attribute values from documents.
    /// </summary>
    private async Task<string> ReplaceTextPlaceholderFields(string text, List<AttributeDefinition> attributes, List<Document> documents) {
        // Null or empty text comes back as an empty string, not null.
        if (string.IsNullOrEmpty(text)) return string.Empty;

        var result = text;

        // The repeat block may not contain a "$" between its markers, and only the first match is
        // expanded; every identical copy of that matched text is then replaced with the expansion.
        var documentsRegex = new Regex(@"\$Documents\.Begin[^\$]*\$Documents\.End");

        if (documentsRegex.IsMatch(result)) {
            var result2 = documentsRegex.Match(result);

            var foundContent = result2.Value;
            // The text between the markers is filled once per document and the results are joined
            // with no separator; for example, "$Documents.Begin{DocumentNumber}; $Documents.End"
            // with documents numbered A1 and A2 becomes "A1; A2; ".
            var pattern = foundContent.Replace("$Documents.Begin", "").Replace("$Documents.End", "");
            var aggregated = "";

            foreach (var item in documents) {
                aggregated += await ReplaceText(pattern, attributes, item);
            }

            result = result.Replace(foundContent, aggregated);
        }
        else {
            // Without a repeat block only the first document is used; when no documents were
            // loaded, null is passed and ReplaceText returns the text unchanged.
            var newResult = await ReplaceText(result, attributes, documents.FirstOrDefault()!);
            result = newResult;
        }

        return result;
    }

    /// <summary>
    /// Fills the fixed "{Document...}" names first and then each custom attribute "{Name}", all
    /// from one document.
    /// </summary>
    private async Task<string> ReplaceText(string text, List<AttributeDefinition> attributes, Document document) {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        if (document == null) return text;

        var result = text;

        // Related names such as Sender or DocumentType are only present when
        // BuildAssetGetDataQuery included them, and that happens whenever their placeholder
        // occurs.
        result = result.Replace("{DocumentNumber}", document.Number);
        result = result.Replace("{DocumentName}", document.Name);
        result = result.Replace("{DocumentDescription}", document.Description);
        result = result.Replace("{DocumentSender.Name}", document.Sender?.FullName);
        result = result.Replace("{DocumentRecipient.Name}", document.Recipient?.FullName);
        result = result.Replace("{DocumentSenderOrganization.Name}", document.SenderOrganization?.Name);
        result = result.Replace("{DocumentRecipientOrganization.Name}", document.RecipientOrganization?.Name);
        // Dates are written as "yyyy-MM-dd HH:mm", and a missing date becomes an empty string.
        result = result.Replace("{DocumentDateOfWriting}", document.DateOfWriting?.ToString("yyyy-MM-dd HH:mm") ?? "");
        result = result.Replace("{DocumentReceivedDate}", document.DateOfWriting?.ToString("yyyy-MM-dd HH:mm") ?? "");
        result = result.Replace("{DocumentPostedDate}", document.DateOfWriting?.ToString("yyyy-MM-dd HH:mm") ?? "");
        result = result.Replace("{DocumentType.Name}", document.DocumentType?.Name);

        foreach (var att in attributes) {
            // Values are matched to definitions by attribute name rather than id, and the first
            // match is used; this needs AttributeValues.Attribute to be loaded, which the data
            // query always requests.
            var value = document.AttributeValues.FirstOrDefault(x => x.Attribute.Name == att.Name);

            if (value != null) {
                // The control type chooses the date format: DateTime gives date and time, Date
                // gives the date only, and Time gives "HH:mm".
                if (value.Attribute.ControlType == AttributeControlType.DateTime) {
                    result = result.Replace("{" + value.Attribute.Name + "}", value.DateTimeValue?.ToString("yyyy-MM-dd HH:mm") ?? "");
                }
                else if (value.Attribute.ControlType == AttributeControlType.Date) {
                    result = result.Replace("{" + value.Attribute.Name + "}", value.DateTimeValue?.ToString("yyyy-MM-dd") ?? "");
                }
                else if (value.Attribute.ControlType == AttributeControlType.Time) {
                    result = result.Replace("{" + value.Attribute.Name + "}", value.DateTimeValue?.ToString("HH:mm") ?? "");
                }
                else if (value.Attribute.DataType == AttributeDataType.DictionaryValue) {
                    // For dictionary attributes the stored value id is looked up in its dictionary
                    // definition, so the value's display text is inserted rather than its id.
                    result = result.Replace("{" + value.Attribute.Name + "}", await GetDictionaryValue(value.Attribute.DictionaryDefinitionId, value.DictionaryValueId));
                }
                else {
                    // The first non-null value is used, checked in this order: bit, then numeric,
                    // then string.
                    result = result.Replace("{" + value.Attribute.Name + "}", value.BitValue?.ToString() ?? value.NumericValue?.ToString() ?? value.StringValue?.ToString());
                }
            }
            else {
                // A custom attribute with no value on this document has its placeholder removed
                // rather than left in the text.
                result = result.Replace("{" + att.Name + "}", "");
            }
        }

        return result;
    }

    /// <summary>
    /// Replaces @{AssetUsedBy} placeholder with user contacts.
    /// </summary>
    private string ReplaceUsedByRecipientsPlaceholderFields(string to, List<Contact>? contacts) {
        // Addresses are joined with ";" to match the recipient list format; with no contacts the
        // placeholder is left as written.
        if (string.IsNullOrEmpty(to)) return string.Empty;

        var result = to;

        if (contacts != null && contacts.Count > 0) {
            result = result.Replace("@{AssetUsedBy}", string.Join(";", contacts.Select(x => x.EmailAddress)));
        }

        return result;
    }

    /// <summary>
    /// Replaces @{AssetManagedBy} placeholder with contacts of users managing assets.
    /// </summary>
    private string ReplaceManagedByRecipientsPlaceholderFields(string to, List<Contact>? contacts) {
        // This works the same as the used-by replacement, but for "@{AssetManagedBy}".
        if (string.IsNullOrEmpty(to)) return string.Empty;

        var result = to;

        if (contacts != null && contacts.Count > 0) {
            result = result.Replace("@{AssetManagedBy}", string.Join(";", contacts.Select(x => x.EmailAddress)));
        }

        return result;
    }

    /// <summary>
    /// Replaces "@{field}" with the address of the first contact in the list; for example, field
    /// "DocumentSender" targets "@{DocumentSender}". Because the closing brace is part of the
    /// match, "@{DocumentSenderOrganization}" is left for its own call.
    /// </summary>
    private string ReplacePlaceholderFields(string to, List<Contact>? contacts, string field) {
        if (string.IsNullOrEmpty(to)) return string.Empty;

        var result = to;

        if (contacts != null && contacts.Count > 0) {
            result = result.Replace("@{" + field + "}", contacts.First().EmailAddress);
        }

        return result;
    }

    /// <summary>
    /// Replaces custom attribute placeholders with document attribute values.
    /// </summary>
    private async Task<string> ReplacePlaceholderFieldsForCustomAttributes(string to) {
        if (string.IsNullOrEmpty(to)) return string.Empty;

        var result = to;

        // All document attribute definitions are loaded here, including system ones, so that
        // attribute ids can be turned into names.
        var docAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.DocumentManagement, (int)Pelbefen.Shared.Common.BusinessObjectType.Document, new DataQuery())).Data;

        // A null result from the repository is treated as an empty list, so the text is then
        // returned unchanged.
        foreach (var value in await context.DocumentRepository.GetDocumentAttributeValues(documentId) ?? new List<Domain.Entities.Core.Documents.DocumentAttributeValue>()) {
            var docAtt = docAttributes.Where(x => x.Id == value.AttributeId).FirstOrDefault();

            var key = docAtt?.Name;
            // GetValue gives the stored value, and a null value becomes an empty string, which
            // removes the placeholder.
            var foundValue = value.GetValue()?.ToString() ?? "";

            result = result.Replace("+{" + key + "}", foundValue);
        }

        return result;
    }

    /// <summary>
    /// Builds a data query for document retrieval based on placeholders used.
    /// </summary>
    private DataQuery BuildAssetGetDataQuery(string contents, string subject, string to) {
        var getDataQuery = new DataQuery();
        // Attribute values are always included together with their definitions, because
        // ReplaceText matches on Attribute.Name.
        getDataQuery.AddWith($"{nameof(Document.AttributeValues)}.{nameof(Pelbefen.Domain.Entities.CMDB.Attributes.AttributeValue.Attribute)}");

        // The prefix test has no closing brace, so "{DocumentSender.Name}", "@{DocumentSender}"
        // and also "{DocumentSenderOrganization...}" all cause Sender to be included.
        if (contents.Contains("{DocumentSender") || subject.Contains("{DocumentSender") || to.Contains("{DocumentSender")) {
            getDataQuery.AddWith(nameof(Document.Sender));
        }

        if (contents.Contains("{DocumentRecipient") || subject.Contains("{DocumentRecipient") || to.Contains("{DocumentRecipient")) {
            getDataQuery.AddWith(nameof(Document.Recipient));
        }

        // Including the organization here is what lets the recipient step read SenderOrganization
        // from the loaded document when building contacts.
        if (contents.Contains("{DocumentSenderOrganization") || subject.Contains("{DocumentSenderOrganization") || to.Contains("{DocumentSenderOrganization")) {
            getDataQuery.AddWith(nameof(Document.SenderOrganization));
        }

        if (contents.Contains("{DocumentRecipientOrganization") || subject.Contains("{DocumentRecipientOrganization") || to.Contains("{DocumentRecipientOrganization")) {
            getDataQuery.AddWith(nameof(Document.RecipientOrganization));
        }

        // DocumentType is only checked in the body and subject, because there is no recipient
        // placeholder for it.
        if (contents.Contains("{DocumentType") || subject.Contains("{DocumentType")) {
            getDataQuery.AddWith(nameof(Document.DocumentType));
        }

        return getDataQuery;
    }

    /// <summary>
    /// Returns an empty string when either id is missing, when the dictionary is not found, or when
    /// no value has the given id.
    /// </summary>
    private async Task<string> GetDictionaryValue(Guid? id, Guid? valueId) {
        if (id != null && valueId != null) {
            // The dictionary is loaded with its Values collection so the matching entry can be
            // searched in memory.
            var dictionary = (await context.DictionaryDefinitionRepository.GetAsync(id.Value, new DataQuery().AddWith("Values"))).Data.FirstOrDefault();
            return dictionary?.Values.FirstOrDefault(x => x.Id == valueId)?.Value ?? string.Empty;
        }
        else {
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets email contacts for the specified persons.
    /// </summary>
    private async Task<List<Contact>> GetEmailContacts(List<Guid> persons) {
        // For each person, the first contact that has a non-empty email address is kept; people
        // without one are skipped, so the result can be shorter than the input.
        var result = new List<Contact>();

        if (persons == null) return result;

        foreach (var item in persons) {
            var contacts = (await context.ContactRepository.GetAllForPersonAsync(item)).Data
                .Where(x => !string.IsNullOrEmpty(x.EmailAddress));

            if (contacts.Count() > 0)
                result.Add(contacts.FirstOrDefault()!);
        }

        return result;
    }

    /// <summary>
    /// Gets email contacts for the specified organizations.
    /// </summary>
    private async Task<List<Contact>> GetEmailContacts(List<Organization> organizations) {
        var result = new List<Contact>();

        // A null list gives an empty result, and the contact selection per organization works as
        // it does for persons.
        if (organizations == null) return result;

        foreach (var item in organizations) {
            // Only contacts directly related to the organization are read, and contacts without an
            // email address are filtered out.
            var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(item.Id, new DataQuery())).Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));

            if (contacts.Count() > 0)
                result.Add(contacts.FirstOrDefault()!);
        }

        return result;
    }

    /// <summary>
    /// Clears and formats an SMS message by removing line breaks and extra spaces.
    /// </summary>
    /// <param name="v">The message to clear.</param>
    /// <returns>The cleared message.</returns>
    protected string ClearSMSMessage(string v) {
        // Line breaks and "<br />" become spaces before HTML is stripped, so words on either side
        // stay apart; the runs of spaces this creates are then collapsed into one.
        v = v.ReplaceLineBreaks(" ");
        v = v.Replace("<br />", " ");
        v = v.StripHTML();
        v = v.ReplaceMultipleSpaces(" ");
        return v;
    }
}
