/*
 * Maps a create command onto a UI configuration entity, gives it a new Guid and the context's
 * DralaDexId, adds it through the context's UserUIConfiguration repository and commits, then
 * returns the new id. Handle overrides the base create handler's Handle and does not call it, so
 * any create logic in the base is not run for this command.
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
    /// <summary>
    /// Creates a stored UI configuration mapped from the request, with a fresh id and the current
    /// DralaDexId.
    /// </summary>
    public class CreateUIConfigurationCommandHandler : CreateCommandHandler<CreateUIConfigurationCommand, Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration>
    {
        private readonly ICallingUserService callingUserService;

        public CreateUIConfigurationCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            :base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration> GetCRUDDAORepository()
        {
            return this._context.UserUIConfiguration;
        }

        public override async Task<ICommandResult> Handle(CreateUIConfigurationCommand request, CancellationToken cancellationToken)
        {
            var dao = this.mapper.Map<Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration>(request);
            // The id is set after mapping, so any id the mapping produced is overwritten; this is
            // the value the caller gets back.
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = this._context.DralaDexId;

            await this.GetCRUDDAORepository().AddAsync(dao);
            // The commit follows the add, so the id returned belongs to a row saved during this
            // call.
            await this._context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
