/*
 * Replaces a horizon's stored license after checking that the encrypted license names that
 * horizon, and optionally resets the admin password. It then announces a session change and a
 * configuration update for the horizon.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DralaDex.Commands;

namespace Pelbefen.BusinessLogic.Core.DralaDex.CommandHandlers;

public class UpdateDralaDexLicenseCommandHandler : IRequestHandler<UpdateDralaDexLicenseCommand, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    private readonly IItemChangeHubService itemChangeHubService;

    public UpdateDralaDexLicenseCommandHandler(IMapper mapper, DAOContextFactory contextFactory, IItemChangeHubService itemChangeHubService)
    {
        this.contextFactory = contextFactory;
        this.itemChangeHubService = itemChangeHubService;
    }

    public async Task<ICommandResult> Handle(UpdateDralaDexLicenseCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Same validation as horizon creation. Decryption, deserialization and id mismatch all
            // end in an identical Forbidden result.
            string plainLicenseContent = new BravinexCryptoService(null, null).DecryptLines(request.License);
            var license = JsonConvert.DeserializeObject<PelbefenLicense>(plainLicenseContent);
            if (license.DralaDexId != request.DralaDexId)
            {
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden, "Invalid license");
            }
        }
        catch
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden, "Invalid license");
        }

        using (DAOContext horizonContext = contextFactory.CreateContextForHorizon(request.DralaDexId, Pelbefen.Shared.LanguageCode.EN_US))
        {
            // Overwrites the existing License configuration row rather than adding one; horizon
            // creation writes that row.
            var license = (await horizonContext.Configuration.GetByKey(ConfigurationKey.License)).Data?.FirstOrDefault();
            license.Value = request.License;
            await horizonContext.Configuration.EditAsync(license);
            await horizonContext.CommitAsync();

            // A null or blank password leaves the admin account untouched.
            if (!string.IsNullOrWhiteSpace(request.DefaultUserPassword))
            {
                var adminUser = (await horizonContext.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("admin", new DataQuery())).Data?.FirstOrDefault();
                adminUser.SetPassword(request.DefaultUserPassword);
                await horizonContext.UserLoginRepository.EditAsync(adminUser);
                await horizonContext.CommitAsync();
            }

            // Announce changes
            await itemChangeHubService.SessionChanged(request.DralaDexId);
            // Both announcements are sent only after the commits above.
            await itemChangeHubService.NotiffyItemChanged(BusinessObjectType.Configuration, request.DralaDexId, ItemChangeType.Update);

            // Returns the configuration row's id, not the horizon id.
            return new CommandResult(license.Id);
        }
    }
}
