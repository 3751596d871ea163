/*
 * Maps the document status query and command types onto NewCRUDController at
 * api/core/documentStatuses, behind Authorize. The declaration ends in a semicolon, so every
 * action is inherited unchanged.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/documentStatuses")]
[Authorize]
[ApiController]
public class DocumentStatusController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDocumentStatusListQuery, GetDocumentStatusQuery, CreateDocumentStatusCommand, UpdateDocumentStatusCommand,
        RemoveDocumentStatusCommand>(context, mediator, mapper);
