/*
 * Creates a mobile device policy. Handle builds a new entity and copies the name, parameters and
 * description from the command. It adds the entity to the policy repository, commits, and returns
 * the new entity's id. Fields are copied by hand and the injected mapper is not used, so a new
 * command field must be copied here explicitly.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.CommandHandlers;

public class CreateMobileDevicePolicyCommandHandler : CreateCommandHandler<CreateMobileDevicePolicyCommand, Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public CreateMobileDevicePolicyCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy> GetCRUDDAORepository()
    {
        return _context.MobileDevicePolicyRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(CreateMobileDevicePolicyCommand request, CancellationToken cancellationToken)
    {
        Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy entity = new Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy();

        entity.Name = request.Name;
        // Parameters is copied as given, with no parsing or checking in this handler.
        entity.Parameters = request.Parameters;
        entity.Description = request.Description;

        await _context.MobileDevicePolicyRepository.AddAsync(entity);
        // The id is read only after CommitAsync, so any id assigned while saving is the one that
        // gets returned.
        await _context.CommitAsync();

        return new CommandResult(entity.Id);
    }
}
