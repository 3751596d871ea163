/*
 * Serves single-configuration queries through the generic GetQueryHandler base. It passes the
 * context and mapper to the base and supplies only the repository to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	public class GetConfigurationQueryHandler : GetQueryHandler<GetConfigurationQuery, Domain.Entities.Configurations.Configuration>
	{
		public GetConfigurationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Points the base handler at the configuration repository of the injected context.
		/// </summary>
		protected override IReadDAORepository<Domain.Entities.Configurations.Configuration> GetReadDAORepository()
		{
			return _context.Configuration;
		}
	}
}
