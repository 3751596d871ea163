/*
 * Finds the contract billing rate that applies to an issue. It goes from the issue to its
 * reporter's organization, then asks that organization for its first billing rate. If either
 * lookup returns null, the result is NotFound. Otherwise the entity is mapped to a DTO and wrapped
 * as a single-item OK result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.QueryHandlers;

public class GetOrganizationContractBillingRateFirstForIssueQueryHandler : IRequestHandler<GetOrganizationContractBillingRateFirstForIssueQuery, ICommandResult>
{
	private readonly DAOContext _context;
	private readonly IMapper mapper;

	public GetOrganizationContractBillingRateFirstForIssueQueryHandler(DAOContext context, IMapper mapper)
	{
		_context = context;
		this.mapper = mapper;
	}

	public async Task<ICommandResult> Handle(GetOrganizationContractBillingRateFirstForIssueQuery request, CancellationToken cancellationToken)
	{
		// A null id means no reporter organization could be resolved for this issue id.
		var reporterOrganizationId = await _context.IssueRepository.GetIssueReporterOrganizationId(request.IssueId);
		if(reporterOrganizationId == null)
			return new CommandResult() { CommandStatus = ResultStatus.NotFound };

		// .Value is safe here because the null case has already returned. The whole request is
		// also passed through to the repository.
		var data = await _context.OrganizationsRepository.GetFirstContractBillingRateForOrganizationId(reporterOrganizationId.Value, request);
		if(data == null)
			return new CommandResult() { CommandStatus = ResultStatus.NotFound };

		// The mapper turns the entity into the DTO. OK is set explicitly on the wrapped result.
		return new CommandResult(new DataAccessResult<OrganizationContractBillingRateDto>(mapper.Map<OrganizationContractBillingRateDto>(data))) { CommandStatus = ResultStatus.OK };
	}
}
