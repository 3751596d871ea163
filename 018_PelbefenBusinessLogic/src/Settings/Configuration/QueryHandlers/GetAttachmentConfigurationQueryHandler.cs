/*
 * Loads all configuration entries of the requested tenant and builds an AttachmentConfigurationDto
 * from them. When no key starts with the attachment prefix, it returns fixed defaults instead. The
 * tenant context comes from the factory and is disposed at the end of the using block.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

/// <summary>
/// Returns the attachment limits for a tenant. The request must carry DralaDexId, because
/// .Value throws when it is null.
/// </summary>
public class GetAttachmentConfigurationQueryHandler : IRequestHandler<GetAttachmentConfigurationQuery, ICommandResult>
{
    private readonly DAOContextFactory factory;

    public GetAttachmentConfigurationQueryHandler(DAOContextFactory factory)
    {
        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetAttachmentConfigurationQuery request, CancellationToken cancellationToken)
    {
        using (DAOContext context = factory.CreateContextForHorizon(request.DralaDexId.Value))
        {

            var configuration = await context.Configuration.GetAllAsync();

            AttachmentConfigurationDto? result = null;

            // One key with the ConfigurationKey.Attachment prefix is enough to use FromValues.
            // FromValues then receives the whole dictionary, not only the attachment keys.
            if (configuration.Data == null || !configuration.Data.Any(x => x.Key.StartsWith(ConfigurationKey.Attachment)))
            {
                // The defaults are 10 attachments, 30 for one attachment's size and 100 for the
                // total size.
                result = new AttachmentConfigurationDto()
                {
                    IssueMaxAttachmentCount = 10,
                    IssueMaxAttachmentSize = 30,
                    IssueMaxAttachmentsSize = 100
                };
            }
            else
                result = AttachmentConfigurationDto.FromValues(
                                    configuration.Data?.ToDictionary(k => k.Key, v => v.Value));

            return new CommandResult
            {
                Data = new[] {result},
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
