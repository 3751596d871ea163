/*
 * Creates a help-desk issue for an unauthenticated caller in a given tenant and returns an access
 * key for it. The issue is built as the stored "anonymous.user" identity, with the Incident type
 * and the anonymous-incident category. After attribute validation it adds the issue, links
 * attachments and commits. Once that commit writes rows, it fills in auto-numbers and runs
 * new-issue rules, SLA binding and workflow automation on a reloaded copy. It then commits again,
 * sends a created-issue notification and queues the issue for user access.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issues;
using System.Diagnostics.CodeAnalysis;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CreateIssueAnonymousCommandHandler :
    IRequestHandler<CreateAnonymousIssueCommand, ICommandResult>
{
    private readonly IItemChangeHubService issueHubService;
    private readonly DAOContextFactory contextFactory;
    private readonly ILogger<RulesInvoker> logger;
    private readonly IMapper mapper;
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;

    /// <summary>
    /// The logger and hub service are resolved from the provider with null-forgiving casts, so a
    /// missing registration only shows up as a null reference when they are first used.
    /// </summary>
    public CreateIssueAnonymousCommandHandler(DAOContextFactory contextFactory, IMapper mapper, IServiceProvider serviceProvider)
    {
        this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>))!;
        issueHubService = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService))!;
        this.contextFactory = contextFactory;
        this.mapper = mapper;
        this.callingUserService = serviceProvider.GetService<ICallingUserService>()!;
        this.serviceProvider = serviceProvider;
    }


    public async Task<ICommandResult> Handle(CreateAnonymousIssueCommand request, CancellationToken cancellationToken)
    {
        // The context is tied to request.TenantId and is disposed when Handle returns; every
        // repository call below goes through it.
        using var context = this.contextFactory.CreateContextForHorizon(request.TenantId);

        // FirstOrDefault yields null when the lookup finds nothing; issueType! and issueCat! are
        // dereferenced in the builder, so missing seed data throws instead of returning a result.
        var issueType = (await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Incident)).Data?.FirstOrDefault();
        var issueCat = (await context.IssueCategoryRepository.GetBySystemTypeCode(SystemCategoryCode.AnonymousIncident)).Data?.FirstOrDefault();

        var query = new DataQuery().AddWith("DomainController")
                                   .AddWith(nameof(UserLogin.DefaultUserIdentity));
        // Data[0] requires at least one login with this username; the query eagerly loads its
        // domain controller and default identity, and DefaultUserIdentityId must be set.
        var anonymousLogin = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("anonymous.user", query)).Data[0];
        var anonymousUserIdentityId = anonymousLogin.DefaultUserIdentityId!.Value;
        var anonymousUserIdentity = (await context.UserIdentityRepository.GetWithPermissionsAsync(anonymousUserIdentityId)).Data[0];

        // This local shadows the field, so the builder and SLA binder act as the anonymous
        // identity, while IssueRelationService below receives the injected
        // this.callingUserService.
        var callingUserService = new ImpersonationCallingUserService(anonymousLogin, anonymousUserIdentity);

        var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery())).Data;

        var issue = await new IssueBuilder(context, callingUserService)
            .AddAuthorId(anonymousUserIdentity.PersonId)
            .AddIssueTypeId(issueType!.Id)
            .AddIssueCategory(issueCat!.Id)
            .AddCommunicationChannel(CommunicationChannelCode.System)
            .AddAttributes(request.AttributeValueList)
            .AddAttributeDefinitions(attributes)
            .BuildAsync(false, false);

        // The Id is set after BuildAsync, so validation, the access key and the attachment update
        // all use this Guid.
        issue.DralaDexId = request.TenantId;
        issue.Id = Guid.NewGuid();

        // A non-empty message means validation failed; the handler returns UnprocessableEntity
        // before anything is added to the context.
        var modelStateErrorMessage = await new AttributeService(context, MHModule.HelpDesk, BusinessObjectType.Issue).Validate(issue, request.AttributeValueList);

        if (!string.IsNullOrEmpty(modelStateErrorMessage))
        {
            return new CommandResult(ResultStatus.UnprocessableEntity, modelStateErrorMessage);
        }


        // Entries whose IdValueWithAttributesList is null are skipped, and Distinct makes each
        // definition id appear once in the lookup.
        var attributeDefinitionIds = request.AttributeValueList
            .Where(x => x.IdValueWithAttributesList != null)
            .SelectMany(x => x.IdValueWithAttributesList!)
            .SelectMany(x => x.Attributes!)
            .Select(x => x.AttributeId)
            .Distinct()
            .ToList();
        var attributeDefs = (await context.AttributeDefinitionDAORepository.GetAsync(attributeDefinitionIds, new DataQuery())).Data;

        // The key comes from the tenant and issue id alone and is computed before saving; it is
        // the only data returned to the caller.
        string accessKey = IssueAccessKeyService.Generate(request.TenantId, issue.Id);

        await context.IssueRepository.AddAsync(issue);

        var relationService = new IssueRelationService(context, this.callingUserService, serviceProvider);

        if (issue.FileAttachments != null)
            await relationService.UpdateFileAttachments(issue.Id, issue.FileAttachments.Select(x => x.Id).ToList(), false);

        // CommitAsync returning 0 means nothing was written; the rule, SLA and workflow steps are
        // then skipped, but the second commit, notification and queueing still run.
        if (await context.CommitAsync() != 0)
        {
            // Auto-numbers are completed after the commit because they need the saved row; a null
            // type or category id is passed as Guid.Empty.
            await context.IssueRepository.CompleteIssueAutoNumbers(issue.Id, issue.IssueTypeId ?? Guid.Empty, issue.IssueCategoryId ?? Guid.Empty);
            // Reloading without tracking gives rules and automation the persisted state, including
            // the numbers just completed.
            var addedIssue = (await context.IssueRepository.GetAsNoTrackingAsync(issue.Id)).Data.FirstOrDefault();

            var incidentType = (await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Incident)).Data.FirstOrDefault();
            try
            {
                await new RulesInvoker(EventType.RegisteredNewIssue, addedIssue!, context, serviceProvider).Invoke();

                // The issue was built with the Incident type id, so this compares it against the
                // same system-type lookup.
                if (addedIssue!.IssueTypeId == incidentType!.Id)
                {
                    await new RulesInvoker(EventType.RegisteredNewIcident, addedIssue!, context, serviceProvider).Invoke();
                }
                var slaBinder = new SLABinder(addedIssue!.Id, context, callingUserService, serviceProvider);
                await slaBinder.Bind();

                var workflowAutomator = new WorkflowAutomator(addedIssue!, context, serviceProvider);
                await workflowAutomator.AssignAndAutomate();
            }
            catch (HttpException ex)
            {
                // The exception's HResult is cast straight to ResultStatus; returning here leaves
                // the issue committed but skips the second commit, the notification and the
                // queueing.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }
        }
        // Persists changes made by the rules, SLA binding and workflow automation.
        await context.CommitAsync();

        await this.issueHubService.NotiffyCreatedIssue(DateTime.Now);

        await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);

        return new CommandResult(
            new DataAccessResult<AnonymousIssueConfirmationDto>(new AnonymousIssueConfirmationDto
            {
                AccessKey = accessKey,
            }));
    }
}
