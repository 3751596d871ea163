/*
 * Creates a GSM modem configuration entirely through the shared create handler. The only specific
 * step is supplying the context's GSMModemConfiguration repository. Unlike the domain controller
 * create handler, there is no extra preparation of the command here, so the base's mapping, id and
 * commit behaviour applies unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.GSMModems;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;


namespace Pelbefen.BusinessLogic.Settings.GSMModemConfiguration.CommandHandlers
{
    /// <summary>
    /// The <see cref="CreateGSMModemConfigurationCommandHandler"/>
    /// </summary>
	public class CreateGSMModemConfigurationCommandHandler : CreateCommandHandler<CreateGSMModemConfigurationCommand, GSMModemConfigurationDO>
	{
		#region construct
		/// <summary>
		/// init this <see cref="CreateGSMModemConfigurationCommandHandler"/> object
		/// </summary>
		/// <param name="context">The <see cref="DAOContext"/>.</param>
		/// <param name="mapper">The <see cref="IMapper"/>.</param>
		public CreateGSMModemConfigurationCommandHandler(DAOContext context, IMapper mapper) : 
            base(context, mapper)
        { }
		#endregion construct


		#region methods
		/// <summary>
		/// GetCRUDDAORepository
		/// </summary>
		/// <returns>The <see cref="ICRUDDAORepository{GSMModemConfigurationDO}"/></returns>
		protected override ICRUDDAORepository<GSMModemConfigurationDO> GetCRUDDAORepository()
		{
			// Same repository property that the delete, update, test and query handlers use for
			// modem configurations.
			return _context.GSMModemConfiguration;
		}
		#endregion methods
	}
}
