/*
 * Returns attachment protocol rows for a set of issues. The class derives from GetListQueryHandler
 * and supplies IssueRepository as its read repository. Handle, however, is overridden completely:
 * it calls GetIssueAttachmentProtocolList with request.IssueIds and wraps the list in a
 * DataAccessResult of IssueAttachmentProtocolDto. No permission check or total-count change is
 * made here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueAttachmentProtocolListQueryHandler
	: GetListQueryHandler<GetIssueAttachmentProtocolListQuery, Issue>
{
    public GetIssueAttachmentProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the repository the base list handler reads from, although the overridden Handle
    /// calls IssueRepository directly.
    /// </summary>
    protected override IReadDAORepository<Issue> GetReadDAORepository()
    {
        return _context.IssueRepository;
    }

    public override async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAttachmentProtocolListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // All requested issue ids are passed in one call, so the rows for every issue come back in
        // a single list.
        var uow = new DataAccessResult<IssueAttachmentProtocolDto>(await _context.IssueRepository.GetIssueAttachmentProtocolList(request.IssueIds));

        return new CommandResult(uow);
    }
}
