/*
 * MediatR request carrying an integer ActivationType and a Simplified flag; answered with an
 * ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetMobileAgentConfigurationCodeQuery : IRequest<ICommandResult>
    {
        public int ActivationType { get; set; }
        public bool Simplified { get; set; }
    }
}
