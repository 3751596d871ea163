/*
 * Updates a stored credential while keeping its OAuth client secret when the request leaves that
 * secret blank. The handler loads the credential by Id and captures its serialized Data before
 * mapping the request onto it. For Google, Microsoft and OpenIdConnect credentials it then copies
 * the old secret into the new data, and finally edits and commits. The result wraps the loaded
 * lookup, so callers receive the updated entity.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;
internal class UpdateCredentialCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateCredentialCommand, Domain.Entities.Credentials.Credential>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.Credentials.Credential> GetCRUDDAORepository()
    {
        return _context.CredentialRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateCredentialCommand request, CancellationToken cancellationToken)
    {
        // Loads the credential through the same repository used for saving, with a default query
        // and no filters.
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, new Utilities.DataQueries.DataQuery());
        // Returns the empty lookup unchanged when no credential has this Id; nothing is mapped or
        // saved.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }

        // The original JSON is taken before mapping, because the mapping can overwrite Data and
        // the old secret would be lost.
        var originalCredentialData = dao.Data[0].Data;
        // Maps onto the tracked entity instead of creating a new one, so EditAsync below updates
        // the existing row.
        mapper.Map(request, dao.Data[0]);

        // Merges only when both the old and the new Data hold JSON; if either is blank, the mapped
        // value is kept as it is.
        if (!String.IsNullOrWhiteSpace(dao.Data[0].Data) && !String.IsNullOrWhiteSpace(originalCredentialData))
        {
            // Each OAuth type deserializes into its own data class, but the merge rule is the same
            // in every branch. Other credential types skip the merge.
            if (request.CredentialType == CredentialType.Google)
            {
                var newData = dao.Data[0].GetCredentialData<GoogleOAuthCredentialData>();
                var oldData = Newtonsoft.Json.JsonConvert.DeserializeObject<GoogleOAuthCredentialData>(originalCredentialData);

                // A blank secret in the request means "keep the stored one". For example, a new
                // secret of "" with a stored secret of "abc" saves "abc". A non-blank new secret
                // replaces the stored one.
                if (String.IsNullOrWhiteSpace(newData.ClientSecret))
                {
                    newData.ClientSecret = oldData.ClientSecret;
                    // Re-serializes because the change to newData is made on a deserialized copy,
                    // not on the entity's Data string.
                    dao.Data[0].Data = Newtonsoft.Json.JsonConvert.SerializeObject(newData);
                }
            }
            else if (request.CredentialType == CredentialType.Microsoft)
            {
                var newData = dao.Data[0].GetCredentialData<MicrosoftOAuthCredentialData>();
                var oldData = Newtonsoft.Json.JsonConvert.DeserializeObject<MicrosoftOAuthCredentialData>(originalCredentialData);

                if (String.IsNullOrWhiteSpace(newData.ClientSecret))
                {
                    newData.ClientSecret = oldData.ClientSecret;
                    dao.Data[0].Data = Newtonsoft.Json.JsonConvert.SerializeObject(newData);
                }
            }
            else if (request.CredentialType == CredentialType.OpenIdConnect)
            {
                var newData = dao.Data[0].GetCredentialData<OpenIdConnectCredentialData>();
                var oldData = Newtonsoft.Json.JsonConvert.DeserializeObject<OpenIdConnectCredentialData>(originalCredentialData);

                if (String.IsNullOrWhiteSpace(newData.ClientSecret))
                {
                    newData.ClientSecret = oldData.ClientSecret;
                    dao.Data[0].Data = Newtonsoft.Json.JsonConvert.SerializeObject(newData);
                }
            }
        }

        // EditAsync stages the change and CommitAsync persists it; without the commit the update
        // would not be saved.
        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.CommitAsync();

        return new CommandResult(dao);
    }
}
