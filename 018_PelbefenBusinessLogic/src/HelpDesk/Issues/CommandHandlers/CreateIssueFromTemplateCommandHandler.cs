/*
 * Creates an issue, with its relations, from a stored issue template. An IssueBuilder fills the
 * issue and its relations from the template. Both are added to the context and saved in one
 * commit. After the commit, the handler works from the saved issue's Id: it completes the issue's
 * auto numbers, runs the rules for a newly registered issue, and adds the issue to the queue. The
 * command result carries the new issue's Id.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Handles the creation of an issue and its relations from an issue template
    /// </summary>
    public class CreateIssueFromTemplateCommandHandler : CreateCommandHandler<CreateIssueFromTemplateCommand, Pelbefen.Domain.Entities.HelpDdesk.Issue>
    {
        /// <summary>
        /// Resolved from the service provider in the constructor rather than injected directly.
        /// GetService returns null when the service isn't registered, and that value is then handed
        /// to IssueBuilder.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Kept so that each RulesInvoker created in Handle can resolve its own services.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        public CreateIssueFromTemplateCommandHandler(DAOContext context, IServiceProvider serviceProvider, IMapper mapper) : base(context, mapper)
        {
            // The cast runs on whatever GetService returns, so an unregistered service leaves this
            // field null instead of failing here.
            callingUserService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Tells the base create handler which repository stores the issues it handles.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue> GetCRUDDAORepository()
        {
            return _context.IssueRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueFromTemplateCommand request, CancellationToken cancellationToken)
        {
            // A new builder is made on each call and shares this handler's context. The request
            // must carry an IssueTemplateId, because calling .Value on an empty nullable throws
            // InvalidOperationException.
            var builder = new Pelbefen.BusinessLogic.Services.HelpDesk.Issues.IssueBuilder(_context, callingUserService);
            
            // Get issue object with all values and relations from template
            var issue = await builder.BuildFromTemplateAsync(request.IssueTemplateId!.Value);

            // Create the issue and relations
            await _context.IssueRepository.AddAsync(issue);

            // The relations are added one by one through their own repository. The single commit
            // below then saves them together with the issue.
            foreach (var relation in issue.IssueRelationIssue)          
                await _context.IssueRelationRepository.AddAsync(relation);

            // Everything that follows uses issue.Id against the committed rows. Missing type and
            // category ids reach CompleteIssueAutoNumbers as their default values.
            await _context.CommitAsync();

            // Build issue ExceternalKey
            await _context.IssueRepository.CompleteIssueAutoNumbers(issue.Id, issue.IssueTypeId.GetValueOrDefault(), issue.IssueCategoryId.GetValueOrDefault());

            // Rules run only after the auto numbers have been completed. The final argument is
            // passed as null here.
            await new RulesInvoker(EventType.RegisteredNewIssue, issue, _context, serviceProvider, null).Invoke();

            // Queuing is the last step, so the issue is already numbered and the rules have run
            // when it enters the queue.
            await new IssueUserAccessService(_context).AddIssueToQueue(issue.Id);

            return new CommandResult(issue.Id);
        }
    }
}
