/*
 * Marks a desktop agent as liquidated on behalf of the calling user and, when the repository
 * reports a changed row, runs the help-desk rules registered for the liquidated-desktop-agent
 * event. Any exception from either step becomes an InternalServerError result that carries only
 * the exception message; otherwise the result carries the request id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class LiquidateAgentCommandHandler : UpdateCommandHandler<LiquidateAgentCommand, Agent>
    {
        private readonly ICallingUserService userService;

        public LiquidateAgentCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
            : base(context, mapper, serviceProvider)
        {
            // Resolved with GetService, which yields null when ICallingUserService is not
            // registered; Handle then fails on UserId, and the catch reports that as an internal
            // server error.
            userService = serviceProvider.GetService<ICallingUserService>();
        }

        protected override ICRUDDAORepository<Agent> GetCRUDDAORepository()
        {
            return _context.AgentRepository;
        }

        public override async Task<ICommandResult> Handle(LiquidateAgentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var rowsAffected = await _context.AgentRepository.MarkAsLiquidated(request.Id, userService.UserId);
                // A zero row count skips the rules, so they fire only when MarkAsLiquidated
                // actually changed a record.
                if (rowsAffected != 0)
                {
                    // The rules receive a new Agent holding just the Id, not an agent loaded from
                    // storage.
                    await new RulesInvoker(EventType.LiquidatedDesktopAgent, new Agent { Id = request.Id }, _context, iss).Invoke();
                }
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }
            return new CommandResult(request.Id);
        }
    }
}
