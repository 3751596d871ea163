/*
 * Lists configuration item history entries using only the inherited GetListQueryHandler behaviour.
 * The class adds no filter and does not override Handle.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemHistory.QueryHandlers;

public class GetConfigurationItemHistoryListQueryHandler : GetListQueryHandler<GetConfigurationItemHistoryListQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory>
{
	public GetConfigurationItemHistoryListQueryHandler(DAOContext context, IMapper mapper)
		: base(context, mapper)
	{
	}

	/// <summary>
	/// The class's only customization: it points the base class at
	/// ConfigurationItemHistoryRepository.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory> GetReadDAORepository()
	{
		return _context.ConfigurationItemHistoryRepository;
	}
}
