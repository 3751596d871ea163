/*
 * Reads whether SAML account authorization is switched on for one DralaDex and returns the answer
 * as a single boolean in an OK CommandResult. When the request has no DralaDexId, the last
 * DralaDex from a system-level context is used, and its id is written back into the request. The
 * setting is then read through a horizon context built for that id with the PL_PL language code.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetSamlAccountAuthorizationOnQueryHandler : IRequestHandler<GetSamlAccountAuthorizationOnQuery, ICommandResult>
    {
        private readonly DAOContextFactory factory;

        public GetSamlAccountAuthorizationOnQueryHandler(DAOContextFactory factory)
        {
            this.factory = factory;
        }

        public async Task<ICommandResult> Handle(GetSamlAccountAuthorizationOnQuery request, CancellationToken cancellationToken)
        {
            // Filling the id here lets the lookup below use DralaDexId.Value. An empty DralaDex
            // list makes Last() throw.
            if(request.DralaDexId == null)
            {
                // With using var inside this block, the system context is disposed when the block
                // ends, after the id has been read.
                using var systemContext = factory.CreateContextForSystem();
                var rawDralaDex = await systemContext.DralaDexRepository.GetAllAsync();
                request.DralaDexId = rawDralaDex.Data.Last().Id;
            }

            var rawConfiguration = await factory.CreateContextForHorizon(request.DralaDexId.Value, LanguageCode.PL_PL).Configuration.GetByKey(ConfigurationKey.SamlAccountAuthorization);
            var data = rawConfiguration.Data;

            // A missing entry counts as off. Only the exact stored value "1" counts as on, so
            // "true" or " 1" gives false.
            if (data.Count == 0)
            {
                return new CommandResult { Data = new List<bool> { false }, CommandStatus = ResultStatus.OK };
            }
            else
            {
                return new CommandResult { Data = new List<bool> { data[0].Value == "1" }, CommandStatus = ResultStatus.OK };
            }
        }
    }
}
