/*
 * Updates a UI configuration record through the generic update handler, which receives the context
 * and the mapper. This class only supplies the repository that the update runs against, the
 * context's user UI configuration store.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;


namespace Pelbefen.BusinessLogic.Settings.UIConfiguration.CommandHandlers
{
    internal class UpdateUIConfigurationCommandHandler : UpdateCommandHandler<UpdateUIConfigurationCommand, Domain.Entities.UserConfiguration.UIConfiguration>
    {

        public UpdateUIConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override ICRUDDAORepository<Domain.Entities.UserConfiguration.UIConfiguration> GetCRUDDAORepository()
        {
            return _context.UserUIConfiguration;
        }
    }
}
