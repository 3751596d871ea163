/*
 * Reads the tenant's stored license entry, decrypts it and deserializes the JSON into a license
 * model, which comes back in a single-item OK result. A missing entry gives NotFound, and a
 * failure while decrypting or parsing gives InternalServerError.
 */
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLicenseQueryHandler : IRequestHandler<GetLicenseQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLicenseQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLicenseQuery request, CancellationToken cancellationToken) {
		using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);
		
		// The null-conditional chain turns a missing result, missing data or an empty list into
		// null, so all three reach the NotFound branch; only the first row's value is used.
		var encryptedLicenseValue = (await context.Configuration.GetByKey(ConfigurationKey.License))?.Data?.FirstOrDefault()?.Value;
		if (encryptedLicenseValue == null)
			return new CommandResult(ResultStatus.NotFound, "No license file found.");

		try {
			var crypto = new BravinexCryptoService(null, null);
			var decryptedLicenseValue = crypto.DecryptLines(encryptedLicenseValue);
			var licenseModel = JsonConvert.DeserializeObject<PelbefenLicense>(decryptedLicenseValue);
			
			return new CommandResult {
				Data = new List<PelbefenLicense> { licenseModel },
				CommandStatus = ResultStatus.OK
			};
		} catch {
			// This bare catch maps every exception from decrypting or deserializing to the same
			// message, so the underlying cause is not passed on.
			return new CommandResult(ResultStatus.InternalServerError, "Wrong license format.");
		}
    }
}
