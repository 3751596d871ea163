/*
 * Deletes stored UI configurations by giving the shared delete handler the context's
 * UserUIConfiguration repository. The base class handles the request itself; this class only
 * chooses the repository.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIConfiguration.CommandHandlers
{
    internal class DeleteUIConfigurationCommandHandler : DeleteCommandHandler<DeleteUIConfigurationCommand, Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration>
    {

        public DeleteUIConfigurationCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper)
           : base(context, mapper)
        {
        }

        /// <summary>
        /// The same repository the create, list and get handlers use, so deletes act on the set
        /// they write and read.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration> GetCRUDDAORepository()
        {
            return this._context.UserUIConfiguration;
        }
    }
}
