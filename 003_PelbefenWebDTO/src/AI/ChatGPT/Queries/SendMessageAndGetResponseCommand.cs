/*
 * MediatR request carrying one prompt string; sending it yields a result whose Response holds the
 * reply text.
 */
using MediatR;

namespace Pelbefen.Web.DTO.AI.ChatGPT.Queries
{
    public class SendMessageAndGetResponseCommandResult
    {
        public string Response { get; set; }
    }

    public class SendMessageAndGetResponseCommand: IRequest<SendMessageAndGetResponseCommandResult>
    {
        public string Prompt { get; set; }
    }
}
