/*
 * Creates configuration entries by reusing the shared CreateCommandHandler base, which receives
 * the context and mapper; this handler only tells the base which repository to write to.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using Ent = Pelbefen.Domain.Entities.Configurations;

namespace Pelbefen.BusinessLogic.Settings.Configuration.CommandHandlers
{
    public class CreateConfigurationCommandHandler : CreateCommandHandler<CreateConfigurationCommand, Ent.Configuration>
    {
        public CreateConfigurationCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// The override points the base handler at the Configuration repository of the context
        /// injected through the constructor.
        /// </summary>
        protected override ICRUDDAORepository<Ent.Configuration> GetCRUDDAORepository()
        {
            return _context.Configuration;
        }
    }
}
