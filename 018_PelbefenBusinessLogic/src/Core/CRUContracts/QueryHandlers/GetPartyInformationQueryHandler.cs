/*
 * Looks up company details through CompanyInformationService, using a key stored in configuration
 * under ConfigurationKey.GUSApiUserKey. A VAT number takes precedence: when Vatin is non-blank it
 * is split into a country code and digits by HandleVatin, otherwise the REGON from the request is
 * used. The result, which may be null, is returned as a single-element list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.ExternalCommunication.GUSAndVIES;
using Pelbefen.ExternalCommunication.GUSAndVIES.Models;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.QueryHandlers
{
    public class GetPartyInformationQueryHandler : IRequestHandler<GetPartyInformationQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetPartyInformationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetPartyInformationQuery request, CancellationToken cancellationToken)
        {
            var itemDao = await context.Configuration.GetByKey(ConfigurationKey.GUSApiUserKey);
            var itemsDao = itemDao.Data;
            var gusKey = itemsDao?.FirstOrDefault()?.Value;

            // Only a null key stops the lookup here with BadRequest; an empty stored value is
            // passed on.
            if (gusKey == null)
            {
                return new CommandResult(ResultStatus.BadRequest, "GUS API key is missing.");
            }

            CompanyInformation model = null;

            if(!string.IsNullOrWhiteSpace(request.Vatin))
            {
                model = await HandleVatin(gusKey, request.Vatin, request.CountryCode);
            }
            else
            {
                model = await CompanyInformationService.GetCompanyInformationForCRUAsync(null, request.Regon, gusKey, request.CountryCode);
            }

            return new CommandResult(new DataAccessResult<CompanyInformation>(new List<CompanyInformation>() { model }));
        }

        private async Task<CompanyInformation> HandleVatin(string gusKey, string vatin, string countryCode)
        {

            // An explicit country code wins; otherwise the letters of the VAT number are taken,
            // e.g. "DE123456789" gives "DE", and a number with no letters falls back to "PL".
            if(string.IsNullOrWhiteSpace(countryCode))
            {
                countryCode = new string(vatin.Where(char.IsLetter).ToArray());
            }

            if (string.IsNullOrWhiteSpace(countryCode))
            {
                countryCode = "PL";
            }

            // Only numeric characters are sent as the VAT number, so "DE123456789" is passed as
            // "123456789", with REGON null.
            return await CompanyInformationService.GetCompanyInformationForCRUAsync(new string(vatin.Where(char.IsNumber).ToArray()), null, gusKey, countryCode);
        }
    }
}
