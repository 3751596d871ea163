/*
 * Routes HTTP requests about knowledge base posts to MediatR. Each action binds a command or query
 * from the body or query string, or builds one from route segments, then sends it and passes the
 * outcome to a base-class result helper picked by the kind of operation. The generic base gets the
 * five standard request types. This class adds publish, schedule and archive steps, attachments,
 * tags, ratings, view counting, person assignments and favourites. Actions share only the injected
 * mediator, so no call order is required, and every route needs an authenticated caller.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    /// <summary>
    /// The route is fixed rather than built from the [controller] token, so renaming the class
    /// leaves the URLs unchanged.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/KnowledgeBasePosts")]
    public class KnowledgeBasePostsController : NewCRUDController<
        GetKnowledgeBasePostListQuery,
        GetKnowledgeBasePostQuery,
        CreateKnowledgeBasePostCommand,
        UpdateKnowledgeBasePostCommand,
        RemoveKnowledgeBasePostCommand>
    {
        public KnowledgeBasePostsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Publish, Schedule and Archive differ only in the command type they send, and this action
        /// performs no checks of its own.
        /// </summary>
        [HttpPost("Publish")]
        public virtual async Task<IActionResult> Publish([FromBody] PublishKnowledgeBasePostCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }


        [HttpPost("Schedule")]
        public virtual async Task<IActionResult> Schedule([FromBody] ScheduleKnowledgeBasePostCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }


        [HttpPost("Archive")]
        public virtual async Task<IActionResult> Archive([FromBody] ArchiveKnowledgeBasePostCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }


        /// <summary>
        /// Both ids come from the path and are bound as Guid. A segment such as "abc" fails
        /// binding, and [ApiController] answers 400 before the action runs.
        /// </summary>
        [HttpDelete("RemoveFileAttachmentAssignment/{postId}/{fileAttachmentId}")]
        public virtual async Task<IActionResult> RemoveFileAttachmentAssignment(Guid postId, Guid fileAttachmentId)
        {

            // The command is built here because this DELETE carries its keys in the URL, not in a
            // body.
            var command = new RemoveAssignmentAttachmentToKnowledgeBasePostCommand
            {
                PostId = postId,
                FileAttachmentId = fileAttachmentId,
            };

            var commandResult = await _mediator.Send(command);
            return DeleteResult(commandResult);
        }


        
        /// <summary>
        /// Shares the name Create with the person-assignment action below. C# allows the overload
        /// because the parameter types differ, and attribute routing tells the two apart by path.
        /// </summary>
        [HttpPost("AssignFileAttachments")]
        public virtual async Task<IActionResult> Create([FromBody] AssignAttachmentToKnowledgeBasePostCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }


        [HttpPost("UpdateTags")]
        public virtual async Task<IActionResult> UpdateTags([FromBody] UpdateKnowledgeBasePostTagsCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }

        /// <summary>
        /// Each property of the query type is bound from the query-string parameter of the same
        /// name.
        /// </summary>
        [HttpGet("GetAllForIssueCategory")]
        public virtual async Task<IActionResult> GetAllForIssueCategory([FromQuery] GetKnowledgeBasePostForIssueCategoryListQuery command)
        {
            var commandResult = await _mediator.Send(command);
            return GetResult(commandResult);
        }


        [HttpPost("Rate")]
        public virtual async Task<IActionResult> Rate([FromBody] RateKnowledgeBasePostCommand c)
        {
            var commandResult = await _mediator.Send(c);
            return UpdateResult(commandResult);
        }

        [HttpGet("GetRate")]
        public virtual async Task<IActionResult> GetRate([FromQuery] GetRateKnowledgeBasePostRateQuery q)
        {
            var commandResult = await _mediator.Send(q);
            return GetResult(commandResult);
        }


        /// <summary>
        /// The rate-limiting middleware looks up the named policy and rejects requests over its
        /// limit before this action runs. The :guid constraint means a path like
        /// IncrementPostViewsCount/123 does not match this route at all.
        /// </summary>
        [EnableRateLimiting("ArticlePostRatePolicy")]
        [HttpPost("IncrementPostViewsCount/{id:guid}")]
        public virtual async Task<IActionResult> IncrementPostViewsCount(Guid id)
        {
            // The post id comes only from the path, and no body is read.
            var command = new IncrementKnowledgebasePostViewsCountCommand() { PostId = id };
            var commandResult = await _mediator.Send(command);
            return GetResult(commandResult);
        }

        [HttpGet("GetAllRelatedPersonToPost")]
        public virtual async Task<IActionResult> GetAllRelatedPersonToPost([FromQuery] GetRelatedPersonsToKnowledgeBasePostListQuery command)
        {
            var commandResult = await _mediator.Send(command);
            return GetResult(commandResult);
        }

        [HttpPost("AssignPersons")]
        public virtual async Task<IActionResult> Create([FromBody] AssignPersonsToKnowledgeBasePostCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return CreateResult(commandResult);
        }

        /// <summary>
        /// All three keys come from the path, so the URL names the exact post, context and person
        /// pairing to delete.
        /// </summary>
        [HttpDelete("RemovePersonAssignment/{postId}/{contextId}/{personId}")]
        public virtual async Task<IActionResult> RemovePersonAssignment(Guid postId, Guid contextId, Guid personId)
        {
            var command = new RemoveAssignmentPersonToKnowledgeBasePostCommand()
            {
                PostId = postId,
                ContextId = contextId,
                PersonId = personId,
            };
            var commandResult = await _mediator.Send(command);
            return DeleteResult(commandResult);
        }

        /// <summary>
        /// Returns the handler's bool directly. The implicit conversion to ActionResult&lt;bool&gt;
        /// gives a 200 with true or false and skips the result helpers the other actions use.
        /// </summary>
        [HttpGet("GetIsFavourite")]
        public async Task<ActionResult<bool>> GetIsFavourite([FromQuery] GetIsFavouriteKnowledgeBasePostQuery query)
        {
            var isFavourite = await _mediator.Send(query);
            return isFavourite;
        }

        [HttpPost("Favourite")]
        public virtual async Task<IActionResult> Favourite([FromBody] FavouriteKnowledgeBasePostCommand c)
        {
            var commandResult = await _mediator.Send(c);
            return UpdateResult(commandResult);
        }

        [HttpGet("GetAllFavourite")]
        public virtual async Task<IActionResult> GetAllFavourite([FromQuery] GetFavouritesKnowledgeBasePostListQuery command)
        {
            var commandResult = await _mediator.Send(command);
            return GetResult(commandResult);
        }

        [HttpGet("GetAllForList")]
        public virtual async Task<IActionResult> GetAllForList([FromQuery] GetKnowledgeBasePostListInlineListQuery command)
        {
            var commandResult = await _mediator.Send(command);
            return GetResult(commandResult);
        }
    }
}
