/*
 * Queues emails about one or more documents through NotificationQueueService, as a rule action run
 * by DoActionAsync. If the params are not grouped, each document gets its own SendEmail call. If
 * they are grouped, each distinct token in To is handled in turn: a token holding a user or
 * organisation placeholder splits the documents into groups and sends one email per group, and a
 * plain address sends one email covering every document. SendEmail fills in the placeholders for
 * its document set and collects cid-referenced inline images as attachments. It then picks the
 * default mailbox, or else the first one, and queues either one mail to all recipients or one mail
 * per recipient.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// When documentIds is given, it replaces the single documentId as the set of documents the emails
/// are about.
/// </summary>
public class SendDocumentEmailAction(Guid documentId, SendDocumentEmailActionParams _params, DAOContext context, List<Guid>? documentIds = null) : DocumentAction(documentId, context), IRuleAction
{
    private List<Guid>? documentIds = documentIds;

    /// <summary>
    /// Changed during grouped sends: To is overwritten with one token before each SendEmail call,
    /// so afterwards it no longer holds the configured list.
    /// </summary>
    protected SendDocumentEmailActionParams _params { get; private set; } = _params;

    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return null;
    }

    public async Task DoActionAsync()
    {
        NotificationQueueService notificationQueueService = new NotificationQueueService(this.context);

        // Ungrouped mode sends one email per document, so placeholders resolve against a single
        // document each time.
        if (!_params.IsGrouped)
        {
            if (this.documentIds == null)
            {
                await SendEmail(notificationQueueService, [this.documentId]);
            }
            else
            {
                foreach (var documentId in this.documentIds)
                {
                    await SendEmail(notificationQueueService, [documentId]);
                }
            }
        }
        else
        {
            // To is split before the loop overwrites it, so every configured token is visited
            // once; e.g. "a@x;@{DocumentSender},a@x" yields "a@x" and "@{DocumentSender}".
            var mailSplit = _params.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
            // The grouped branches query by a list, so a lone documentId becomes a one-item list
            // here.
            this.documentIds ??= [this.documentId];
            foreach (var mail in mailSplit)
            {
                // SendEmail reads To through _params, so narrowing it to this token makes each
                // send resolve only this token's addresses.
                _params.To = mail;
                // The checks use Contains and run in order, so a token matching several
                // placeholders takes the first matching branch.
                if (mail.Contains("@{AssetUsedBy}"))
                {
                    // Assets tied to the documents are grouped by the user they are used by;
                    // assets with no user are dropped, so their documents get no email under this
                    // token.
                    var userOrganisationGroups = (await context.AssetRepository.GetAllRelatedToDocumentsAsync(documentIds, new DataQuery())).Data.Where(x => x.UsedById.HasValue).GroupBy(x => x.UsedById.Value).Select(x => new { UsedById = x.Key, AssetIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        // For each user, the repository returns the subset of documents linked to
                        // assets that user uses, and those documents go out together in one
                        // SendEmail call.
                        var documentIdsResult = (await context.DocumentRepository.GetAllForAssetUsedByAsync(documentIds, userOrganisationGroup.UsedById, new DataQuery())).Data;
                        var documentsIds = documentIdsResult.Select(x => x.Id).ToList();
                        await SendEmail(notificationQueueService, documentsIds);
                    }
                }
                else
                    if (mail.Contains("@{AssetManagedBy}"))
                {
                    // Same grouping as the used-by branch, keyed by the asset's ManagedById
                    // instead.
                    var userOrganisationGroups = (await context.AssetRepository.GetAllRelatedToDocumentsAsync(documentIds, new DataQuery())).Data.Where(x => x.ManagedById.HasValue).GroupBy(x => x.ManagedById.Value).Select(x => new { ManagedById = x.Key, AssetIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        var documentIdsResult = (await context.DocumentRepository.GetAllForAssetManagedByAsync(documentIds, userOrganisationGroup.ManagedById, new DataQuery())).Data;
                        var documentsIds = documentIdsResult.Select(x => x.Id).ToList();
                        await SendEmail(notificationQueueService, documentsIds);
                    }
                }
                else
                    if (mail.Contains("@{DocumentSender}"))
                {
                    // Documents are grouped by sender; e.g. A and B sent by X and C sent by Y give
                    // two sends, [A, B] and [C]. Documents without a sender are skipped.
                    var userOrganisationGroups = (await context.DocumentRepository.GetAllAsync(documentIds, new DataQuery())).Data.Where(x => x.SenderId.HasValue).GroupBy(x => x.SenderId).Select(x => new { OrganisationId = x.Key, DocumentIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        await SendEmail(notificationQueueService, userOrganisationGroup.DocumentIds);
                    }
                }
                else
                if (mail.Contains("@{DocumentRecipient}"))
                {
                    // Same grouping as the sender branch, keyed by RecipientId.
                    var userOrganisationGroups = (await context.DocumentRepository.GetAllAsync(documentIds, new DataQuery())).Data.Where(x => x.RecipientId.HasValue).GroupBy(x => x.RecipientId).Select(x => new { OrganisationId = x.Key, DocumentIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        await SendEmail(notificationQueueService, userOrganisationGroup.DocumentIds);
                    }
                }
                else
                if (mail.Contains("@{DocumentSenderOrganization}"))
                {
                    // Same grouping, keyed by the sender's organisation.
                    var userOrganisationGroups = (await context.DocumentRepository.GetAllAsync(documentIds, new DataQuery())).Data.Where(x => x.SenderOrganizationId.HasValue).GroupBy(x => x.SenderOrganizationId).Select(x => new { OrganisationId = x.Key, DocumentIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        await SendEmail(notificationQueueService, userOrganisationGroup.DocumentIds);
                    }
                }
                else
                if (mail.Contains("@{DocumentRecipientOrganization}"))
                {
                    // Same grouping, keyed by the recipient's organisation.
                    var userOrganisationGroups = (await context.DocumentRepository.GetAllAsync(documentIds, new DataQuery())).Data.Where(x => x.RecipientOrganizationId.HasValue).GroupBy(x => x.RecipientOrganizationId).Select(x => new { OrganisationId = x.Key, DocumentIds = x.Select(y => y.Id).ToList() });

                    foreach (var userOrganisationGroup in userOrganisationGroups)
                    {
                        await SendEmail(notificationQueueService, userOrganisationGroup.DocumentIds);
                    }
                }
                else
                {
                    // A plain address needs no grouping, so it gets one send with every document.
                    await SendEmail(notificationQueueService, this.documentIds);
                }

            }
        }
    }
    /// <summary>
    /// Builds and queues the mail for one document set, reading the current _params, including a To
    /// that DoActionAsync may have narrowed to one token.
    /// </summary>
    private async Task SendEmail(NotificationQueueService s, List<Guid> selectedDocuemntIds)
    {
        // Placeholders resolve against the selected documents; every later step reads this result,
        // except the single-mail preference.
        var ReplacedPlaceHoldersParams = await ReplacePlaceholderFields(_params, selectedDocuemntIds);

        // Stays null when no inline image resolves, so FileResourceIds is then null rather than an
        // empty list.
        var contentAttachmentIds = (List<Guid>)null;

        var contentInlineNodes = ReplacedPlaceHoldersParams.Contents?.GetInlineImageHtmlNodes();

        if (contentInlineNodes?.Any() == true)
        {
            foreach (var contentInlineNode in contentInlineNodes)
            {
                var inlineImageCid = contentInlineNode?.GetAttributeValue("src", null);
                if (inlineImageCid != null)
                {
                    // Only cid: sources name stored file resources; what remains after removing
                    // "cid:" is the lookup key.
                    if (inlineImageCid.Contains("cid:"))
                    {
                        inlineImageCid = inlineImageCid.Replace("cid:", "");
                        var items = context.FileResourceRepository.Get(inlineImageCid);
                        if (items == null)
                        {
                            // An unknown reference is skipped instead of failing the whole send.
                            continue;
                        }
                        // Resources held in a file repository go through GetFileResource, and the
                        // Id of the returned resource is what gets attached.
                        if (items.FileRepositoryId.HasValue)
                        {
                            items = await new FileResourceService(context).GetFileResource(items);
                        }
                        contentAttachmentIds ??= new List<Guid>();
                        contentAttachmentIds.Add(items.Id);
                    }
                }
            }
        }

        // A mailbox marked IsDefault wins; otherwise the first configured mailbox is used.
        var defaultMailbox = (await context.MailboxConfiguration.GetAllAsync()).Data.Where(item => item.IsDefault).FirstOrDefault();
        if (defaultMailbox == null)
        {
            defaultMailbox = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();
        }

        // To is split again after replacement because one placeholder can expand to several
        // addresses; Distinct removes exact duplicates.
        var mailSplit = ReplacedPlaceHoldersParams.To.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();

        var mailParameters = new MailParameters()
        {
            MailboxConfigurationId = defaultMailbox.Id,
            Title = ReplacedPlaceHoldersParams.Subject,
            Message = ReplacedPlaceHoldersParams.Contents,
            FileResourceIds = contentAttachmentIds,
        };

        // Either one mail listing every address, or one mail per address, with the same
        // MailParameters instance getting new Recipients before each enqueue.
        if (this._params.PreferSingleMailWithMultipleRecipients)
        {
            mailParameters.Recipients = mailSplit.ToList();
            await s.EnqueueEmail(mailParameters);
        }
        else
        {
            foreach (var mail in mailSplit)
            {
                mailParameters.Recipients = [mail];
                await s.EnqueueEmail(mailParameters);
            }
        }
    }
}
