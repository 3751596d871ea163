/*
 * Fetches license inventory entries through the generic single-item handler and asks for their
 * Keys as well. Each key's stored user password is decrypted with SecretCryptography before the
 * result is returned, so the caller receives the decrypted value in place of the stored one.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.QueryHandlers;

public class GetLicenseInventoryQueryHandler : GetQueryHandler<GetLicenseInventoryQuery, Domain.Entities.Licenses.LicenseInventory>
{
    public GetLicenseInventoryQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Licenses.LicenseInventory> GetReadDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(GetLicenseInventoryQuery request, CancellationToken cancellationToken)
    {
        request.AddWith("Keys");

        var result = await base.Handle(request, cancellationToken);

        // The base result's Data is cast to a list of entities, and decryption writes into those
        // same entity objects. That in-place change is how the decrypted passwords reach the
        // returned result.
        var licenseInventories = result.Data as List<Domain.Entities.Licenses.LicenseInventory>;

        foreach (var licenseInventory in licenseInventories)
        {
            if (licenseInventory.Keys != null && licenseInventory.Keys.Count > 0)
            {
                foreach (var key in licenseInventory.Keys)
                {
                    // Null and empty passwords are left as they are, so only keys holding a stored
                    // password go through Decrypt.
                    if (!string.IsNullOrEmpty(key.UserPassword))
                    {
                        key.UserPassword = SecretCryptography.Decrypt(key.UserPassword);
                    }
                }
            }
        }

        return result;
    }
}
