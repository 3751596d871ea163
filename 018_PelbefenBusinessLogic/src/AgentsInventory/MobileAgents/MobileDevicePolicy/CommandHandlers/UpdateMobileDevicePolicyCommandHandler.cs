/*
 * Updates a mobile device policy and then sends an FCM topic notification. Handle loads the policy
 * by id, overwrites its name, parameters and description, edits it and commits. Only after the
 * commit does it send a message carrying the policy id and the POLICY type. Because the send comes
 * after the commit, a send that throws leaves the saved change in place but stops Handle from
 * returning the id.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.CommandHandlers;

public class UpdateMobileDevicePolicyCommandHandler : UpdateCommandHandler<UpdateMobileDevicePolicyCommand, Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy>
{
    /// <summary>
    /// The policy message type
    /// </summary>
    public const string POLICY = "POLICY";
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public UpdateMobileDevicePolicyCommandHandler(DAOContext context, IMapper mapper)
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

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(UpdateMobileDevicePolicyCommand request, CancellationToken cancellationToken)
    {
        // The entity is fetched through the repository override, so changing GetCRUDDAORepository
        // also changes what gets loaded and edited here.
        var entity = (await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault();

        entity.Name = request.Name;
        entity.Parameters = request.Parameters;
        entity.Description = request.Description;

        await GetCRUDDAORepository().EditAsync(entity);
        await _context.CommitAsync();


        // A new sender is created on each call rather than injected.
        FCMSender fcmSender = new FCMSender();
        // The policy id, as a string, fills both of the first two FCMMessage arguments.
        await fcmSender.SendOnTopic(new FCMMessage(request.Id.ToString(), request.Id.ToString(), POLICY), true);

        return new Common.Commands.CommandResult(entity.Id);
    }
}
