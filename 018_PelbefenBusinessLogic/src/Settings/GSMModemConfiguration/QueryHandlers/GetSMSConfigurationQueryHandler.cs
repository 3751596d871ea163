/*
 * Reads a single GSM modem configuration for GetGSMModemConfigurationQuery through the shared get
 * handler. The only specific part is naming the context's GSMModemConfiguration repository as the
 * read source. Loading and wrapping the result are left to the base.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.GSMModems;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.GSMModemConfiguration.QueryHandlers
{
    /// <summary>
    /// Používá se pro získávání konfigurace modemu
    /// </summary>
    public class GetSMSConfigurationQueryHandler : GetQueryHandler<GetGSMModemConfigurationQuery, GSMModemConfigurationDO>
    {
        #region Construct
        /// <summary>
        /// Constructor for <see cref="GetSMSConfigurationQueryHandler"/> <br/>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mapper"></param>
        public GetSMSConfigurationQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }
        #endregion Construct


        #region Methods
        /// <summary>
        /// Gets the CRUD repository DAO
        /// </summary>
        /// <returns>IReadDAORepository<GSMModemConfigurationDO></returns>
        protected override IReadDAORepository<GSMModemConfigurationDO> GetReadDAORepository()
        {
            // The same property serves the CRUD handlers; here it is used only through its read
            // interface.
            return _context.GSMModemConfiguration;
        }

        #endregion Methods

    }
}
