/*
 * MediatR request for one configuration value, selected by Key; answered with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetConfigurationValueQuery : IRequest<ICommandResult>
    {
        public string Key { get; set; }
    }
}
