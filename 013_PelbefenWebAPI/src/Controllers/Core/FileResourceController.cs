/*
 * Serves file resources over HTTP: downloads by id or name, as raw bytes or a Base64 JSON string,
 * plus listings by owning entity, upload, removal and content edits. Downloads first send a
 * GetFileResourceQuery through the mediator with Program.ProjectDataDirectory, then stream the
 * returned entity's Content, ContentType and Name. Listing endpoints call the request's repository
 * directly and wrap the data in a CommandResult, so GetResult can turn the status into the HTTP
 * code. The anonymous download and upload paths open a separate tenant context from contextFactory
 * and check an access key or tenant configuration before any query runs.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbefen.Utilities;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/core/fileresources")]
    [ApiController]
    [Authorize]
    public class FileResourceController : BaseController
    {
        /// <summary>
        /// Taken from the request-scoped context given to the base class, so removals staged here
        /// are saved by the same _context.CommitAsync call.
        /// </summary>
        private readonly FileResourceDAORepository _fileResourceRepository;
        private readonly FileRepositoryDAORepository _fileRepositoryRepository;
        /// <summary>
        /// Used only by the anonymous paths, which have no tenant claims; each context it creates
        /// is disposed by a using declaration when the method returns.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IMapper mapper;
        private readonly ILogger<FileResourceController> logger;
        /// <summary>
        /// Decides whether a request counts as a console request, one of the two ways an anonymous
        /// upload is allowed.
        /// </summary>
        private readonly ConsoleRequestVerifier consoleRequestVerifier;

        public FileResourceController(DAOContext context,
                                            DAOContextFactory contextFactory,
                                            IMediator mediator,
                                            IMapper mapper,
                                            ILogger<FileResourceController> logger,
                                            ConsoleRequestVerifier consoleRequestVerifier) : base(context, mediator)
        {
            _fileResourceRepository = context.FileResourceRepository;
            _fileRepositoryRepository = context.FileRepositoryDAORepository;
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
            this.consoleRequestVerifier = consoleRequestVerifier;
        }



        /// <summary>
        /// The route name is also the target of CreatedAtRoute in CreateFileResource, so the
        /// Location header of a new upload points here.
        /// </summary>
        [HttpGet("{id}", Name = "GetFileResource")]
        [EnableRateLimiting("MobileAgentDownloadLimitPolicy")]
        public async Task<ActionResult> GetFileResource(Guid id)
        {
            var query = new GetFileResourceQuery() { Id = id, ProjectDataDirectory = Program.ProjectDataDirectory };
            var result = await _mediator.Send(query);

            if (result.CommandStatus == ResultStatus.NotFound)
            {
                return NotFound();
            }

            // If Data is not a FileResource, the as cast gives null and reading Content throws;
            // the catch logs the full exception and rethrow keeps the original stack.
            try
            {
                var file = result.Data as FileResource;
                return File(file.Content, file.ContentType, file.Name);
            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// AllowAnonymous lifts the class-level Authorize, so access rests entirely on the tenant
        /// id and access key checks below.
        /// </summary>
        [HttpGet("GetFileResourceAnonymous")]
        [AllowAnonymous]
        public async Task<ActionResult> GetFileResourceAnonymous(Guid id, Guid tenantId, string accessKey)
        {
            // When logged in as guest, we need to check the dng target before the claims are loaded

            using var context = contextFactory.CreateContextForHorizon(tenantId);

            // Add check for logo/background

            var isLogoBackground = false;

            // The logo and login background are only matched when no access key is given; with a
            // key, the request always goes through the issue check.
            if (string.IsNullOrWhiteSpace(accessKey))
            {
                var logoFileResource = await context.Configuration.GetValueByKey(ConfigurationKey.Logo, Guid.Empty.ToString());

                var backgroundFileResource = await context.Configuration.GetValueByKey(ConfigurationKey.LoginBackground, Guid.Empty.ToString());

                // Ids are compared as strings against the stored configuration values, so a match
                // needs the same Guid text format.
                isLogoBackground =
                    id.ToString() == logoFileResource ||
                    id.ToString() == backgroundFileResource;
            }

            // Anything that is not the logo or background needs an access key that resolves to an
            // issue, and the file must be visible to that issue's reporter; otherwise 401.
            if (!isLogoBackground)
            {
                // Allow if issue access key is used

                var issueId = await IssueAccessKeyService.ResolveIssueIdAsync(context, tenantId, accessKey);

                if (!issueId.HasValue || !await context.FileResourceRepository.IsVisibleToIssueReporterAsync(id, issueId.Value))
                {
                    return Unauthorized();
                }
            }

            // If this point is reached, the FileResource may be downloaded, even without login

            var query = new GetFileResourceQuery() { Id = id, ProjectDataDirectory = Program.ProjectDataDirectory, TenantId = tenantId }; 
            // TenantId is set here, unlike the authenticated endpoints, so the handler reads from
            // the requested tenant rather than from claims.
            var result = await _mediator.Send(query);

            if (result.CommandStatus == ResultStatus.NotFound)
            {
                return NotFound();
            }

            try
            {
                var file = result.Data as FileResource;
                return File(file.Content, file.ContentType, file.Name);
            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                throw;
            }
        }

        [HttpGet("GetFileResourceBase64Content/{id}")]
        public async Task<ActionResult> GetFileResourceBase64Content(Guid id)
        {
            // The repository lookup rejects unknown ids with 404 before the mediator query loads
            // the content.
            var file = _fileResourceRepository.Get(id);

            if (file == null)
            {
                return NotFound();
            }

            var query = new GetFileResourceQuery() { Id = id, ProjectDataDirectory = Program.ProjectDataDirectory };
            var result = await _mediator.Send(query);

            if (result.CommandStatus == ResultStatus.NotFound)
            {
                return NotFound();
            }

            try
            {
                var file1 = result.Data as FileResource;
                // The bytes are sent as a JSON string: the three bytes 1, 2, 3 become "AQID".
                return Json(Convert.ToBase64String(file1.Content));
            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                throw;
            }
        }

        [HttpGet("GetFileResourceByName")]
        public async Task<ActionResult> GetFileResource(string name)
        {
            // The name only resolves an id; the content is then loaded by id through the same
            // query as the other downloads.
            var file = _fileResourceRepository.Get(name);

            if (file == null)
            {
                return NotFound();
            }

            var query = new GetFileResourceQuery() { Id = file.Id, ProjectDataDirectory = Program.ProjectDataDirectory };
            var result = await _mediator.Send(query);

            if (result.CommandStatus == ResultStatus.NotFound)
            {
                return NotFound();
            }

            try
            {
                var file1 = result.Data as FileResource;
                // No file name is passed, so no download name is set on the response.
                return File(file1.Content, file1.ContentType);
            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                throw;
            }
        }

        [HttpGet("GetFileResourceDto/{id}")]
        public async Task<IActionResult> GetFileResourceDtoAsync(Guid id)
        {
            var query = new GetFileResourceDtoQuery() { Id = id };
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAll/{documentId}")]
        public virtual IActionResult GetAll(Guid documentId)
        {
            var dataAccessResult = _fileResourceRepository.GetAllAssociatedWithDocument(documentId);
            // Repository data is wrapped in a CommandResult so that GetResult uses the same
            // status-to-HTTP mapping as the mediator endpoints.
            return GetResult(new CommandResult(dataAccessResult));
        }

        [HttpGet("GetAllForIssue")]
        public virtual async Task<IActionResult> GetAllForIssueAsync([FromQuery] GetFileResourceByIssueIdListQuery q)
        {
            // The query object is bound from the query string by the [FromQuery] attribute and
            // sent to the mediator unchanged.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllForCostCenter/{costCenterId}")]
        public virtual IActionResult GetAllForCostCenterAsync(Guid costCenterId)
        {
            var dataAccessResult = _fileResourceRepository.GetAllAssociatedWithCostCenter(costCenterId);
            return GetResult(new CommandResult(dataAccessResult));
        }

        [HttpGet("GetAllForPerson/{personId}")]
        public virtual IActionResult GetAllForPersonAsync(Guid personId)
        {
            var dataAccessResult = _fileResourceRepository.GetAllAssociatedWithPerson(personId);
            return GetResult(new CommandResult(dataAccessResult));
        }

        [HttpGet("GetAllForKnowledgeBasePostAsync/{postId}")]
        public virtual IActionResult GetAllForKnowledgeBasePostAsync(Guid postId)
        {
            var dataAccessResult = _fileResourceRepository.GetAllAssociatedWithKnowledgeBasePost(postId);
            return GetResult(new CommandResult(dataAccessResult));
        }

        [HttpGet("GetAllForAsset/{assetId}")]
        public virtual IActionResult GetAllForAssetAsync(Guid assetId)
        {
            var dataAccessResult = _fileResourceRepository.GetAllAssociatedWithAsset(assetId);
            return GetResult(new CommandResult(dataAccessResult));
        }

        /// <summary>
        /// MultipartBodyLengthLimit allows multipart bodies up to 2,350,000,000 bytes, while
        /// ValueLengthLimit caps each plain form value at 350 characters.
        /// </summary>
        [HttpPost("CreateFileResource")]
        [AllowAnonymous]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 2350000000, ValueLengthLimit = 350)]
        public async Task<IActionResult> CreateFileResource(Guid fileRepositoryId, Guid? dralaDexId = null, string accessKey = null, bool validate = false)
        {
            // Anonymous callers must give a tenant id and pass CanUploadAnonymouslyAsync;
            // authenticated callers have their tenant taken from claims.
            var anonymous = User.Identity.IsAuthenticated == false;

            // Client must supply tenant id if not logged in

            if (anonymous)
            {
                if (!dralaDexId.HasValue)
                {
                    return Unauthorized("Tenant must be specified when not logged in");
                }

                if (!await CanUploadAnonymouslyAsync(dralaDexId.Value, accessKey))
                {
                    return Unauthorized("Please provide valid access key or log-in");
                }
            }
            else
            {
                // TenantId present in claims? Override client choice
                var tenantId = User.GetDralaDexId();
                // With a tenant claim, a different client value gets 403, and an omitted one is
                // filled from the claim. Without a claim, the client's value, possibly null, is
                // passed on.
                if (tenantId != Guid.Empty)
                {
                    // Ensure the client has not provided a different tenant id than in claims

                    if (dralaDexId.HasValue && dralaDexId != tenantId)
                    {
                        return Forbid();
                    }

                    dralaDexId = tenantId;
                }
            }

            // Get uploaded file from request
            var file = Request.Form.Files?.FirstOrDefault();
            // Only the first uploaded file is used and any others are ignored; a form with no
            // files gives 400.
            if (file == null)
            {
                return BadRequest();
            }

            // Validation is skipped only for an authenticated caller who left validate false.
            // Anonymous uploads are always validated, as are authenticated ones sent with
            // validate=true.
            var command = new CreateFileResourceCommand
            {
                File = file,
                TenantId = dralaDexId,
                DoNotValidate = anonymous == false && validate == false
            };

            var result = await _mediator.Send(command);

            if (result.CommandStatus == ResultStatus.BadRequest)
            {
                return BadRequest();
            }

            // UnprocessableEntity from the handler is returned as a validation problem response
            // built from the current ModelState.
            if (result.CommandStatus == ResultStatus.UnprocessableEntity)
            {
                return ValidationProblem();
            }

            var dto = result.Data as FileResourceDto;
            // The 201 response carries the new DTO and a Location URL built from the
            // GetFileResource route with the new id.
            return CreatedAtRoute("GetFileResource", new { id = dto.Id }, dto);
        }

        /// <summary>
        /// Succeeds in one of two ways: the key decodes as Base64Url and resolves to an issue in
        /// the tenant, or the request is a console request and the tenant's
        /// CreateAnonymousIssuesFromLoginPage setting equals "1".
        /// </summary>
        private async Task<bool> CanUploadAnonymouslyAsync(Guid tenantId, string accessKey)
        {
            using var tenantContext = contextFactory.CreateContextForHorizon(tenantId);

            // A blank or undecodable key gives null, so the pattern fails and the check falls
            // through to the console branch instead of throwing.
            if (!string.IsNullOrWhiteSpace(accessKey) &&
                TryDecodeAccessKey(accessKey) is string decoded &&
                await IssueAccessKeyService.ResolveIssueIdAsync(tenantContext, tenantId, decoded) is not null)
            {
                return true;
            }

            return await consoleRequestVerifier.IsConsoleRequestAsync(HttpContext) &&
                   await tenantContext.Configuration.ExistsByKeyValue(
                       ConfigurationKey.CreateAnonymousIssuesFromLoginPage, "1");
        }

        /// <summary>
        /// Returns null instead of throwing for blank input or for FormatException and
        /// ArgumentException during decoding; any other exception still propagates.
        /// </summary>
        private static string TryDecodeAccessKey(string accessKey)
        {
            if (string.IsNullOrWhiteSpace(accessKey))
            {
                return null;
            }
            try
            {
                return Base64UrlEncoder.Decode(accessKey);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The numeric value of ResultStatus is used directly as the HTTP status code, with the
        /// payload shaped by PrepareResult.
        /// </summary>
        private IActionResult GetResult(ICommandResult result)
        {
            var data = PrepareResult(result);
            return StatusCode((int)result.CommandStatus, data);
        }

        [HttpDelete(nameof(RemoveFileResource) + "/{fileResourceId}")]
        public async Task<IActionResult> RemoveFileResource(Guid fileResourceId)
        {
            // The removal is only staged; CommitAsync on the shared request context saves it
            // before 200 is returned.
            await _fileResourceRepository.RemoveWithoutCommitAsync(fileResourceId);
            await _context.CommitAsync();
            return Ok();
        }

        [HttpPut(nameof(EditFileResourceContent))]
        public async Task<IActionResult> EditFileResourceContent(EditFileResourceContentCommand c)
        {
            var result = await _mediator.Send(c);
            // The mediator result is turned into a response by the base class's UpdateResult.
            return UpdateResult(result);
        }
    }
}
