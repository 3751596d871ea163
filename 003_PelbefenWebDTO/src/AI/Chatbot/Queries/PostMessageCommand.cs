/*
 * MediatR request carrying message text and a nullable SessionId, answered with an ICommandResult;
 * PostMessageCommandResultDto holds a Response string.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AI.Chatbot.Queries
{
    public class PostMessageCommandResultDto
    {
        public string Response { get; set; }
    }

    public class PostMessageCommand: IRequest<ICommandResult>
    {
        public string Text { get; set; }
        public string? SessionId { get; set; }       
    }
}
