using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Configuration.Queries
{
    /// <summary>
    /// GetCMDBConfigurationQuery
    /// </summary>
    public class GetCMDBConfigurationQuery : IRequest<ICommandResult>
    {

    }
}
