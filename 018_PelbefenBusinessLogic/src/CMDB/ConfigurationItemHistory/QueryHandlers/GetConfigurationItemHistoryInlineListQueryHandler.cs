/*
 * Lists the history entries of one configuration item in inline form and hands the whole query to
 * the history repository. The request is passed twice: its Id as the item key, and the request
 * object itself as a further argument. The repository's result goes into the CommandResult with no
 * further shaping.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemHistory.QueryHandlers;

public class GetConfigurationItemHistoryInlineListQueryHandler : GetListQueryHandler<GetConfigurationItemHistoryInlineListQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory>
{
	
	public GetConfigurationItemHistoryInlineListQueryHandler(DAOContext context, IMapper mapper)
		: base(context, mapper) 
	{
		
	}
	
	protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory> GetReadDAORepository()
	{
		return _context.ConfigurationItemHistoryRepository;
	}
	
	public override async Task<ICommandResult> Handle(GetConfigurationItemHistoryInlineListQuery request, CancellationToken cancellationToken)
	{
		var data =  await _context.ConfigurationItemHistoryRepository.GetAllForConfigurationItemInline(request.Id, request);

		return new CommandResult(data);
	}
}
