/*
 * Fetches license inventory keys through the generic single-item handler. It then decrypts each
 * key's user password in place with SecretCryptography, so the returned result carries the
 * decrypted value.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey.Queries;


namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventoryKey.QueryHandlers;

public class GetLicenseInventoryKeyQueryHandler : GetQueryHandler<GetLicenseInventoryKeyQuery, Domain.Entities.Licenses.LicenseInventoryKey>
{
    public GetLicenseInventoryKeyQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Licenses.LicenseInventoryKey> GetReadDAORepository()
    {
        return _context.LicenseInventoryKeyRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(GetLicenseInventoryKeyQuery request, CancellationToken cancellationToken)
    {
        var result = await base.Handle(request, cancellationToken);

        // Data is cast to a list of key entities. Changing those objects in place changes the
        // content of the result returned below, with no copy or rebuild.
        var licenseInventoryKeys = result.Data as List<Domain.Entities.Licenses.LicenseInventoryKey>;

        foreach (var licenseInventoryKey in licenseInventoryKeys)
        {
            // Null and empty passwords are skipped, so only keys that hold a stored password go
            // through Decrypt.
            if (!string.IsNullOrEmpty(licenseInventoryKey.UserPassword))
            {
                licenseInventoryKey.UserPassword = SecretCryptography.Decrypt(licenseInventoryKey.UserPassword);
            }
        }

        return result;
    }
}
