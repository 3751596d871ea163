/*
 * Removes the link between a configuration item and a schedule. The link's existence is checked
 * first, and a missing link is reported as NotFound with an error message. Otherwise the
 * repository detaches it and reports success as a boolean, which decides between committing and a
 * second NotFound result naming both ids.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Specifications.ConfigurationItemRelations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.ScheduleDefinition.CommandHandlers
{
    public class DetachScheduleDefinitionFromCICommandHandler(DAOContext context, IMapper mapper)
      : DeleteCommandHandler<DetachScheduleDefinitionFromCICommand, ConfigurationItemSchedule>(context, mapper)
    {
        /// <inheritdoc/>
        protected override ICRUDDAORepository<ConfigurationItemSchedule> GetCRUDDAORepository()
        {
            return _context.ConfigurationItemScheduleRepository;
        }

        /// <inheritdoc/>
        public override async Task<ICommandResult> Handle(DetachScheduleDefinitionFromCICommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult();

            // This check comes before any change, so a missing link never reaches the detach call
            // or a commit.
            if (!await _context.ConfigurationItemScheduleRepository.ExistsCISchedule(request.ConfigurationItemId, request.ScheduleId))
            {
                result.AddErrorMessage("", "There is no a relation between the configuration item and the schedule!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            // Despite its name, rows is a boolean, and the change is saved only by the CommitAsync
            // that follows when it is true.
            var rows = await _context.ConfigurationItemScheduleRepository.DetachCIFromSchedule(request.ConfigurationItemId, request.ScheduleId);

            if (rows)
                await _context.CommitAsync();
            else return new CommandResult(ResultStatus.NotFound, $"Can't detach CI {request.ConfigurationItemId} with schedule {request.ScheduleId}");

            // On success, the result created at the start is returned, with no data or status set
            // in this method.
            return result;
        }
    }
}
