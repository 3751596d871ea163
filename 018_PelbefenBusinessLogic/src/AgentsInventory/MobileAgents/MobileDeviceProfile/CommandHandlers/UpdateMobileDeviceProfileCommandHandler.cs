/*
 * Updates a mobile device profile and then sends an FCM topic notification. Handle loads the
 * profile by id, overwrites its name, parameters and description, edits it and commits. Only then
 * does it send a message carrying the profile id and the PROFILE type. This follows the same steps
 * as the policy update handler, differing only in repository and type label. If the send throws,
 * the saved change stays but Handle returns no id.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.CommandHandlers;

public class UpdateMobileDeviceProfileCommandHandler : UpdateCommandHandler<UpdateMobileDeviceProfileCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile>
{
    /// <summary>
    /// The profile message type
    /// </summary>
    public const string PROFILE = "PROFILE";
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public UpdateMobileDeviceProfileCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }

    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile> GetCRUDDAORepository()
    {
        return _context.MobileDeviceProfileRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(UpdateMobileDeviceProfileCommand request, CancellationToken cancellationToken)
    {
        // Loaded through the repository override, so the entity edited and saved below is the one
        // that override provides.
        var entity = (await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault();

        entity.Name = request.Name;
        entity.Parameters = request.Parameters;
        entity.Description = request.Description;

        await GetCRUDDAORepository().EditAsync(entity);
        // The change is committed before any notification is sent.
        await _context.CommitAsync();


        // A fresh sender is created for every update.
        FCMSender fcmSender = new FCMSender();
        // The profile id, as a string, fills both of the first two FCMMessage arguments.
        await fcmSender.SendOnTopic(new FCMMessage(request.Id.ToString(), request.Id.ToString(), PROFILE), true);

        return new Common.Commands.CommandResult(entity.Id);
    }
}
