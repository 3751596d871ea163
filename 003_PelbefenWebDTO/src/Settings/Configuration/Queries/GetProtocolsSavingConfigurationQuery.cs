/*
 * MediatR request with no parameters; the handler answers with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetProtocolsSavingConfigurationQuery : IRequest<ICommandResult>
    {
    }
}
