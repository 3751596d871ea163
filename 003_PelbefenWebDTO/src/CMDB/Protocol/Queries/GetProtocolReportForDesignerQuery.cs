/*
 * MediatR request for one protocol's report in a language, EN_US by default, answered with an
 * ICommandResult.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolReportForDesignerQuery : MediatR.IRequest<ICommandResult>
    {
        public Guid ProtocolId { get; set; }
        public LanguageCode LanguageCode { get; set; } = LanguageCode.EN_US;
    }
}
