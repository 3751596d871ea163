/*
 * Sends rule-driven email about assets by queuing messages through NotificationQueueService.
 * DoActionAsync picks the asset batches. When not grouped, the batch is just the action's own
 * asset. When grouped, there is one batch per recipient token, split further by each asset's user,
 * manager or former user when the token holds one of those placeholders. For each batch, SendEmail
 * resolves placeholders, gathers attachments and cid-referenced inline images, picks a mailbox and
 * enqueues one or more mails. The shared parameter object is mutated between batches: its To is
 * rewritten before every SendEmail call, which reads it back through placeholder replacement.
 */
using AutoMapper;
using HtmlAgilityPack;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule settings; To may hold several addresses or placeholders separated by ';' or ','.
    /// </summary>
    public class SendEmailAssetActionParams
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Contents { get; set; }
        public AssetAttachmentType IncludeAttachments { get; set; }
        public bool IsGrouped { get; set; }
        public bool PreferSingleMailWithMultipleRecipients { get; set; }
        public Guid? ReportDefinitionId { get; set; }
    }
    public class SendEmailAssetAction : AssetAction, IRuleAction
    {
        /// <summary>
        /// Asset ids covered in grouped mode; the non-grouped path uses only assetId.
        /// </summary>
        List<Guid> assetIds = null;
        private readonly ILogger? logger;
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IMapper mapper;
        private readonly IServiceProvider service;
        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return null;
        }
        /// <summary>
        /// Shared across calls: DoActionAsync overwrites To before each send, so after a grouped
        /// run it holds the last token or contact address, not the original list.
        /// </summary>
        protected SendEmailAssetActionParams _params { get; private set; }
        /// <summary>
        /// Resolves the calling user service, localizer and a typed logger from the provider; these
        /// are later handed to ReportDefinitionService when a report attachment is built.
        /// </summary>
        public SendEmailAssetAction(Guid assetId, SendEmailAssetActionParams _params, DAOContext context, ILogger logger, IServiceProvider service, List<Guid> assetIds = null) : base(assetId, context)
        {
            this._params = _params;
            this.assetIds = assetIds;
            this.service = service;
            this.callingUserService = service.GetRequiredService<ICallingUserService>();
            this.localizer = service.GetRequiredService<IStringLocalizer<SharedResource>>();
            this.logger = service.GetRequiredService<ILogger<SendEmailAssetAction>>();
        }
        public async Task DoActionAsync()
        {
            NotificationQueueService s = new NotificationQueueService(context);
            // Not grouped: a single send about this action's own asset.
            if (!_params.IsGrouped)
            {
                await SendEmail(s, [assetId]);
            }
            else
            {
                // Example: "@{AssetUsedBy}; boss@x,boss@x" gives two tokens, and each is handled
                // separately with To set to just that token; Distinct compares case-sensitively.
                var to = _params.To.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
                foreach (var _to in to)
                {
                    _params.To = _to;
                    if (_to.Contains("@{AssetUsedBy}"))
                    {
                        var selectedAsset = await context.AssetRepository.GetAllAsync(assetIds, new DataQuery());
                        // Assets sharing a UsedById value form one batch, so each user's assets go
                        // out in their own send.
                        var groupedByUsedBy = selectedAsset.Data.GroupBy(x => x.UsedById).Select(x => new { UsedById = x.Key, AssetIds = x.Select(y => y.Id).ToList() });
                        foreach (var item in groupedByUsedBy)
                        {
                            await SendEmail(s, item.AssetIds);
                        }
                    }
                    else if (_to.Contains("@{AssetManagedBy}"))
                    {
                        var selectedAsset = await context.AssetRepository.GetAllAsync(assetIds, new DataQuery());
                        var groupedByManagedBy = selectedAsset.Data.GroupBy(x => x.ManagedById).Select(x => new { ManagedById = x.Key, AssetIds = x.Select(y => y.Id).ToList() });
                        foreach (var item in groupedByManagedBy)
                        {
                            await SendEmail(s, item.AssetIds);
                        }
                    }
                    else if (_to.Contains("@{AssetOldUsedBy}"))
                    {
                        // Here the grouping comes from the repository, keyed by the former user;
                        // each key's first contact email becomes To, and persons without one are
                        // skipped, so no mail goes out for their assets.
                        var groupedByAssetsForOldUsedBy = await context.AssetRepository.GetAllAssetssGroupedByOldUsedBy(assetIds);

                        foreach (var item in groupedByAssetsForOldUsedBy)
                        {
                            var contact = (await context.ContactRepository.GetAllForPersonAsync(item.Key)).Data.FirstOrDefault()?.EmailAddress?.Trim();
                            if (contact != null)
                            {
                                _params.To = contact;
                                await SendEmail(s, item.Value);
                            }
                        }
                    }
                    else
                    {
                        // Plain address token: one send covering every asset in assetIds.
                        _params.To = _to;
                        await SendEmail(s, assetIds);
                    }
                }
            }
        }
        private async Task SendEmail(NotificationQueueService s, List<Guid> selectedAssetIds)
        {
            // Local copy with placeholders resolved for this batch; the field is still read below
            // for attachment settings and the recipient mode.
            var _params = await this.ReplacePlaceholderFields(this._params, selectedAssetIds);
            List<Guid> attachments = null;
            List<Guid> inline = null;
            // Attachment lookups use assetId, the action's own asset, whatever ids the batch
            // holds.
            if (this._params?.IncludeAttachments == AssetAttachmentType.AssetAttachments)
            {
                attachments = await context.AssetRepository.GetRelatedAttachmentIds(assetId);
            }
            else if (this._params.IncludeAttachments == AssetAttachmentType.LastGeneratedProtocol)
            {
                Guid? protocolId = await context.ProtocolRepository.GetLastAddedAssetProtocolFileResourceId(assetId);
                if (protocolId.HasValue)
                {
                    attachments = new List<Guid>() { protocolId.Value };
                }
            }
            else if (this._params.IncludeAttachments == AssetAttachmentType.ReportDefinition && this._params.ReportDefinitionId.HasValue)
            {
                // Report option: generates an Excel report from the chosen definition and attaches
                // its id; with no definition id set or a null report, nothing is attached.
                ReportDefinitionService templateService = new ReportDefinitionService(context, callingUserService, localizer, service, mapper, logger);
                var report = await templateService.GenerateExcelReport(this._params.ReportDefinitionId.Value);
                if (report != null)
                {
                    logger?.LogDebug("Added excel report to attachments");
                    attachments ??= new List<Guid> { };
                    attachments.Add(report.Id);
                }
            }
            var inlineImages = _params.Contents?.GetInlineImageHtmlNodes();
            if (inlineImages?.Any() == true)
            {
                foreach (var item in inlineImages)
                {
                    string value = item.GetAttributeValue("src", null);
                    // Only src values containing "cid:" count; e.g. "cid:abc" becomes "abc", which
                    // is looked up as a file resource id, and unknown ids are skipped.
                    if (value != null && value.Contains("cid:"))
                    {
                        value = value.Replace("cid:", "");
                        var res = context.FileResourceRepository.Get(value);
                        if (res == null)
                        {
                            continue;
                        }
                        // Resources held in a file repository are first loaded through
                        // FileResourceService before their id is taken.
                        if (res.FileRepositoryId != null)
                        {
                            res = await new FileResourceService(context).GetFileResource(res);
                        }
                        inline ??= [];
                        inline.Add(res.Id);
                    }
                }
            }

            // Uses the mailbox marked default, else the first configured one.
            var mb = (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault(item => item.IsDefault) ?? (await context.MailboxConfiguration.GetAllAsync()).Data.FirstOrDefault();

            // Addresses come from the resolved To; e.g. "a@x;b@x,a@x" gives [a@x, b@x].
            var to = _params.To.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct().ToList();
            var mailParams = new MailParameters
            {
                MailboxConfigurationId = mb.Id,
                Title = _params.Subject,
                Message = _params.Contents,
                FileResourceIds = attachments,
                InlineFileResourceIds = inline
            };
            // One mail listing all recipients, or one mail per address; the same MailParameters
            // object is reused with Recipients replaced before each enqueue.
            if (this._params.PreferSingleMailWithMultipleRecipients)
            {
                mailParams.Recipients = to;
                await s.EnqueueEmail(mailParams);
            }
            else
            {
                foreach (var address in to)
                {
                    mailParams.Recipients = [address];
                    await s.EnqueueEmail(mailParams);
                }
            }
        }
    }
}
