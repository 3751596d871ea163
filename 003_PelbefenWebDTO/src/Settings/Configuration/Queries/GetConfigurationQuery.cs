/*
 * Configuration request with no fields beyond those BaseQuery defines.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetConfigurationQuery : BaseQuery
    {

    }
}
