/*
 * Serves service categories over HTTP, adding three lookup GETs to the CRUD actions inherited from
 * NewCRUDController for the category request types. Each extra action binds its query object from
 * the query string, sends it through the mediator and passes the result to GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;
using Pelbefen.Web.API.Controllers.Common;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

[Authorize]
[ApiController]
[Route("api/HelpDesk/ServiceCategories")]
public class ServiceCategoriesController : NewCRUDController<
	GetServiceCategoryListQuery,
	GetServiceCategoryQuery,
	CreateServiceCategoryCommand,
	UpdateServiceCategoryCommand,
	RemoveServiceCategoryCommand>
{
	/// <summary>
	/// The constructor only forwards the context, mediator and mapper to the base class, which
	/// supplies the _mediator the actions use.
	/// </summary>
	public ServiceCategoriesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
	{

	}

	[HttpGet("GetAllForParent")]
	public virtual async Task<IActionResult> GetAllForParent([FromQuery] GetServiceCategoryNodeListQuery command)
	{
		var r = await _mediator.Send(command);
		return GetResult(r);
	}

	[HttpGet("GetServiceCategoryCodeByCategoryId")]
	public async Task<IActionResult> GetServiceCategoryCodeByCategoryId([FromQuery] GetServiceCategoryCodeByCategoryIdQuery q)
	{
		var r = await _mediator.Send(q);
		return GetResult(r);
	}

	[HttpGet("GetServiceCategoryIdByFullPath")]
	public async Task<IActionResult> GetIssueCategoryIdByFullPath([FromQuery] GetServiceCategoryIdByFullPathQuery q)
	{
		var r = await _mediator.Send(q);
		return GetResult(r);
	}
}
