/*
 * Looks up company registry information through CompanyInformationService, using an API user key
 * stored in configuration. Handle reads the key first and returns BadRequest when it is absent. It
 * then queries by VAT number when one is given, otherwise by REGON, and wraps the single result in
 * a DataAccessResult list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.ExternalCommunication.GUSAndVIES;
using Pelbefen.ExternalCommunication.GUSAndVIES.Models;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationInformationQueryHandler : IRequestHandler<GetOrganizationInformationQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetOrganizationInformationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetOrganizationInformationQuery request, CancellationToken cancellationToken)
        {
            // Takes the first configuration entry's value; a null Data or an empty list both give
            // null here.
            var gusKey = (await context.Configuration.GetByKey(ConfigurationKey.GUSApiUserKey))
                .Data?
                .FirstOrDefault()?
                .Value;

            if (gusKey == null)
            {
                return new CommandResult(Utilities.ResultStatus.BadRequest, "GUS API key is missing.");
            }

            CompanyInformation? data = null;
            // A non-blank Vatin wins; Regon is used only when Vatin is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(request.Vatin))
            {
                data = await HandleVatin(gusKey, request.Vatin, request.CountryCode);
            }
            else
            {
                data = await CompanyInformationService.GetCompanyInformationByRegonAsync(request.Regon, gusKey, request.CountryCode);
            }

            // The list can hold a single null entry when the service returns no company.
            return new CommandResult(new DataAccessResult<CompanyInformation>(new List<CompanyInformation>
            {
                data
            }));
        }

        /// <summary>
        /// Splits a VAT number into a country code and digits. An explicit countryCode is kept.
        /// Otherwise every letter in the VAT forms the code, so "DE12 34" gives country "DE" and
        /// number "1234". A VAT with no letters at all falls back to "PL".
        /// </summary>
        private async Task<CompanyInformation?> HandleVatin(string gusKey, string vatin, string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                countryCode = new string(vatin.Where(char.IsLetter).ToArray());
            }
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                countryCode = "PL";
            }

            return await CompanyInformationService.GetCompanyInformationByNipAsync(
                    new string(vatin.Where(char.IsNumber).ToArray()),
                    gusKey,
                    countryCode);
        }
    }
}
