/*
 * Serves the web console's agent task path pages: a grid of paths, modal create, edit and remove
 * of a path, and a diagram editor whose nodes and connections can be loaded, created, edited,
 * moved and removed. Most actions forward to the AgentTaskPath client on apiContext and map the
 * results into view models or JSON. Creating a path is a two-step sequence: the path first, then a
 * start node tied to the Id the first call returns. The POST actions share one pattern: check
 * ModelState, send a command, copy API errors into ModelState through ApplyModelErrors, then
 * answer with success JSON or re-render the partial with errors.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;
using Pelbefen.Web.DTO.Common.Queries;
using System.Net;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Controllers
{
	public class AgentTaskPathController : BaseHorizonController
	{
		/// <summary>
		/// Both localizers are handed to every AgentTaskPathConnectionConditionVM built here, and
		/// localizer also supplies the text of the save notification in UpdateNodePositions.
		/// </summary>
		private readonly IStringLocalizer<AgentTaskPathController> localizer;
		private readonly IStringLocalizer<SharedResource> sharedLocalizer;

		public AgentTaskPathController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<AgentTaskPathController> localizer, IStringLocalizer<SharedResource> sharedLocalizer) : base(apiContext, notifficationService, mapper)
		{
			this.localizer = localizer;
			this.sharedLocalizer = sharedLocalizer;
		}

		public async Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			var model = new AgentTaskPathGridVM();

			// The same viewDefinitionId goes to both calls, so the model is prepared and rendered
			// against one view definition.
			await InitializedGridReport(model, viewDefinitionId);

			return await GridResult(model, viewDefinitionId);
		}

		public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request)
		{
			// The API client receives the current HTTP Request rather than the Kendo request
			// object, and Total comes from the API's paging metadata rather than result.Count, so
			// the grid can page over rows this response did not include.
			var response = await apiContext.AgentTaskPath.GetAllAsync(Request);
			var result = new List<AgentTaskPathVM>
			();
			response.Content.ForEach(x => result.Add(new AgentTaskPathVM(x)));

			return Json(new DataSourceResult { Data = result, Total = response.Metadata.Paging.Total });
		}

		public IActionResult Create()
		{
			return PartialView(new AgentTaskPathVM());
		}

		[HttpPost]
		public async Task<IActionResult> Create(AgentTaskPathVM model)
		{
			if (!ModelState.IsValid)
			{
				return await JsonNotSucceedCreatePartial(model);
			}
			try
			{
				// Create TaskPath
				var cmd = new CreateAgentTaskPathCommand
				{
					Name = model.Name,
					Description = model.Description
				};
				var response = await apiContext.AgentTaskPath.CreateAsync(cmd);
				// The start node needs this Id, so the two API calls must run in this order.
				var agentTaskPathId = response.Content.Id;

				// Add start node
				await apiContext.AgentTaskPath.CreateNode(new CreateAgentTaskPathNodeStartCommand()
				{
					AgentTaskPathId = agentTaskPathId,
				});

				return Json(new
				{
					Succeed = true,
					Id = agentTaskPathId,
					Name = cmd.Name,
				});
			}
			catch { }

			// Any exception from either API call ends here with only Succeed = false and no error
			// text.
			return Json(new { Succeed = false, });
		}

		public async Task<IActionResult> Edit(Guid id)
		{
			var response = await apiContext.AgentTaskPath.GetAsync(id);
			var model = new AgentTaskPathVM(response);
			model.FromModal = true;
			return PartialView(model);
		}

		[HttpPost]
		public async Task<IActionResult> Edit(AgentTaskPathVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedEditPartial(model);
			try
			{
				var cmd = new UpdateAgentTaskPathCommand
				{
					Name = model.Name,
					Description = model.Description
				};
				// The command carries only name and description; the path is identified by
				// model.Id passed alongside it.
				var response = await apiContext.AgentTaskPath.UpdateAsync(cmd, model.Id);
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedEditPartial(model);
			}
			return JsonSucced();
		}

		public async Task<IActionResult> Remove(Guid id)
		{
			var response = await apiContext.AgentTaskPath.RemoveAsync(id);
			// Only 204 NoContent counts as success; any other status, 200 OK included, produces
			// BadRequest.
			if (response.StatusCode != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		public async Task<IActionResult> Path(Guid id)
		{
			var response = await apiContext.AgentTaskPath.GetAsync(id);
			var model = new AgentTaskPathVM(response);

			return View(model);
		}

		public async Task<IActionResult> EditPath(Guid id)
		{
			var response = await apiContext.AgentTaskPath.GetAsync(id);
			var model = new AgentTaskPathVM(response);
			// Unlike Path, which renders a full view with defaults, this returns a partial for a
			// modal and names the editable diagram as its content.
			model.ContentPartialViewName = "AgentTaskPath/EditablePath";
			model.FromModal = true;
			return PartialView(model);
		}

		public async Task<JsonResult> AllNodes([DataSourceRequest] DataSourceRequest request, Guid id)
		{
			var response = await apiContext.AgentTaskPath.WithAgentActionDefinition().AllNodesWithObjects(id);
			// The explicit cast throws InvalidCastException if the client returns anything other
			// than a List of AgentTaskNodeDto.
			var nodes = (List<DTO.AgentsInventory.AgentTaskPath.AgentTaskNodeDto>)response;
			var result = nodes.ConvertAll(AgentTaskDiagramNodeVM.FromDto);

			// A start node that cannot be selected or edited is put first on every call, with a
			// new random Id each time. For example, 3 nodes from the API become 4 diagram nodes,
			// and the first one's Id changes on every request.
			result.Insert(0, new AgentTaskDiagramNodeVM
			{
				Id = Guid.NewGuid().ToString(),
				NodeType = AgentTaskPathNodeType.Start,
				CanSelect = false,
				CanEdit = false,
			});

			// Kendo's paging, sorting and filtering run in memory after the insert, so the
			// inserted node counts toward the total.
			return Json(result.ToDataSourceResult(request));
		}

		public async Task<JsonResult> AllConnections([DataSourceRequest] DataSourceRequest request, Guid id)
		{
			var connectionsResults = await apiContext.AgentTaskPath.GetAllConnections(id);
			var connections = connectionsResults.Content;

			// Each connection gets an empty label; the diagram reads the true/false branch flags,
			// the condition and the server Id from the extra properties.
			var result = connections.Select(x => new AgentTaskDiagramConnectionVM(x.ParentNodeId, x.ChildNodeId, "")
			{
				OnFalse = x.OnFalse,
				OnTrue = x.OnTrue,
				Condition = x.Condition,
				ConnectionId = x.Id,
			}
			).ToList();

			return Json(result.ToDataSourceResult(request));
		}

		public async Task<IActionResult> CreateNode(Guid agentTaskPathId, AgentTaskPathNodeType nodeType, Guid? parentNodeId = null, double? x = null, double? y = null)
		{
			var node = AgentTaskPathNodeVM.CreateFromType(nodeType);
			node.AgentTaskPathId = agentTaskPathId;
			node.ParentNodeId = parentNodeId;
			node.X = x;
			node.Y = y;

			// The parent is only fetched when parentNodeId is given. When it is found, the new
			// node defaults to running on the switch's true branch and gets a condition editor
			// seeded from node.Condition, whose key the view reads from ViewBag.FilterName.
			var parentNode = parentNodeId == null ? null : (await apiContext.AgentTaskPath.GetNodeWithObjects(parentNodeId.Value))?.Content;
			if (parentNode != null)
			{
				node.RunOnSwitch = true;
				node.RunOnTrue = true;
				node.ConditionModel = new AgentTaskPathConnectionConditionVM(localizer, sharedLocalizer);
				node.ConditionModel.Expression = node.Condition;
				ViewBag.FilterName = node.ConditionModel.Key;
			}
			return PartialView(node);
		}

		[HttpPost]
		public async Task<IActionResult> CreateNode(AgentTaskPathNodeVM model)
		{
			// RunOnTrue is dropped from validation so its errors cannot block creation.
			ModelState.Remove("RunOnTrue");
			if (!ModelState.IsValid)
				return await JsonNotSucceedPartial("CreateNode", model);


			try
			{
				// The factory builds the type-specific command, and the five shared execution
				// settings are copied over it afterwards, so these values from the model win.
				var cmd = model.GetCreateCommand();
				cmd.Enabled = model.Enabled;
				cmd.ContinueOnError = model.ContinueOnError;
				cmd.Timeout = model.Timeout;
				cmd.ExecutionSession = model.ExecutionSession;
				cmd.ExecutionMode = model.ExecutionMode;
				var response = await apiContext.AgentTaskPath.CreateNode(cmd);
				// Only 201 Created counts as success. If another status comes back but
				// ApplyModelErrors adds no error, ModelState stays valid and execution falls
				// through to Succeed = true.
				if (response.StatusCode != System.Net.HttpStatusCode.Created)
				{
					ApplyModelErrors(response);
					if (!ModelState.IsValid)
						return await JsonNotSucceedPartial("CreateNode", model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedPartial("CreateNode", model);
			}

			return Json(new { Succeed = true, });
		}


		public async Task<IActionResult> EditNode(Guid id)
		{
			// The null-conditional yields null when the client returns no response, and that null
			// is passed straight to CreateFromDto.
			var node = (await apiContext.AgentTaskPath.GetNodeWithObjects(id))?.Content;
			var nodeVM = AgentTaskPathNodeVM.CreateFromDto(node);
			return PartialView(nodeVM);
		}

		[HttpPost]
		public async Task<IActionResult> EditNode(AgentTaskPathNodeVM model)
		{
			if (!ModelState.IsValid)
			{
				return await JsonNotSucceedPartial("EditNode", model);
			}

			try
			{
				var cmd = model.GetUpdateCommand();
				cmd.Enabled = model.Enabled;
				cmd.ContinueOnError = model.ContinueOnError;
				cmd.Timeout = model.Timeout;
				cmd.ExecutionSession = model.ExecutionSession;
				cmd.ExecutionMode = model.ExecutionMode;
				var response = await apiContext.AgentTaskPath.UpdateNode(cmd);
				// Node updates expect 200 OK, not 201 as creation does.
				if (response.StatusCode != System.Net.HttpStatusCode.OK)
				{
					ApplyModelErrors(response);
					if (!ModelState.IsValid)
						return await JsonNotSucceedPartial("EditNode", model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedPartial("EditNode", model);
			}

			return Json(new
			{
				Succeed = true,
			});
		}


		[HttpGet]
		public async Task<IActionResult> CreateConnection(Guid? fromId, Guid? toId)
		{
			// Both ends are required; if either is missing, failure JSON is returned before any
			// API call.
			if (fromId == null || toId == null) return JsonNotSucced();

			var fromNode = (await apiContext.AgentTaskPath.GetNodeWithObjects(fromId.Value)).Content;
			var toNode = (await apiContext.AgentTaskPath.GetNodeWithObjects(toId.Value)).Content;

			// The connection model gets a fresh Guid. Conditions is not set in the initializer, so
			// the condition editor starts from that property's default.
			var model = new AgentTaskPathCreateConnectionVM
			{
				Id = Guid.NewGuid(),
				FromId = fromNode.Id, FromName = fromNode.Name,
				ToId = toNode.Id, ToName = toNode.Name,
				Condition = new AgentTaskPathConnectionConditionVM(localizer, sharedLocalizer),
			};
			model.Condition.Expression = model.Conditions;
			ViewBag.FilterName = model.Condition.Key;
			return PartialView(model);
		}


		[HttpPost]
		public async Task<IActionResult> CreateConnection(AgentTaskPathCreateConnectionVM model)
		{
			ModelState.Remove("RunOnTrue");
			if (!ModelState.IsValid)
				return await JsonNotSucceedPartial("CreateConnection", model);

			try
			{
				// Value throws InvalidOperationException on a null FromId or ToId; the catch below
				// turns that into a model error.
				var cmd = new CreateAgentTaskPathConnectionCommand
				{
					FromId = model.FromId.Value,
					ToId = model.ToId.Value,
					Condition = model.Conditions,
				};

				var response = await apiContext.AgentTaskPath.CreateNodeConnection(cmd);
				if (response.StatusCode != System.Net.HttpStatusCode.OK)
				{
					ApplyModelErrors(response);
					if (!ModelState.IsValid)
						return await JsonNotSucceedPartial("CreateConnection", model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedPartial("CreateConnection", model);
			}

			return Json(new
			{
				Succeed = true,
			});
		}

		[HttpGet]
		public async Task<IActionResult> UpdateConnection(Guid id)
		{
			// AddWith asks the API to include both end nodes so their names can be shown; the
			// null-conditionals leave a name null when that node is absent.
			var connection = (await apiContext.AgentTaskPath
				.AddWith(nameof(DTO.AgentsInventory.AgentTaskPath.AgentTaskPathNodeConnectionDto.ChildNode))
				.AddWith(nameof(DTO.AgentsInventory.AgentTaskPath.AgentTaskPathNodeConnectionDto.ParentNode))
				.GetConnection(id)).Content;
			if (connection == null) return NotFound();

			// One view model serves both create and update, so the edit form reuses the
			// connection's existing Id and condition text.
			var model = new AgentTaskPathCreateConnectionVM
			{
				Id = connection.Id,
				ToId = connection.ChildNodeId, ToName = connection.ChildNode?.Name,
				FromId = connection.ParentNodeId,FromName = connection.ParentNode?.Name,
				Conditions = connection.Condition,
				Condition = new AgentTaskPathConnectionConditionVM(localizer, sharedLocalizer),
			};
			model.Condition.Expression = model.Conditions;
			ViewBag.FilterName = model.Condition.Key;
			return PartialView(model);
		}

		[HttpPost]
		public async Task<IActionResult> UpdateConnection(AgentTaskPathCreateConnectionVM model)
		{
			ModelState.Remove("RunOnTrue");
			if (!ModelState.IsValid)
				return await JsonNotSucceedPartial("UpdateConnection", model);

			try
			{
				var cmd = new UpdateAgentTaskPathConnectionCommand
				{
					Id = model.Id,
					Condition = model.Conditions,
				};

				// Only the condition can change here; the two end nodes stay as they are.
				var response = await apiContext.AgentTaskPath.UpdateNodeConnection(cmd);
				if (response.StatusCode != System.Net.HttpStatusCode.OK)
				{
					ApplyModelErrors(response);
					if (!ModelState.IsValid)
						return await JsonNotSucceedPartial("UpdateConnection", model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedPartial("CreateConnection", model);
			}

			return Json(new
			{
				Succeed = true,
			});
		}

		

		[HttpPost]
		public async Task<JsonResult> UpdateNodePositions([FromBody] List<AgentTaskDiagramNodeVM> nodes, Guid agentTaskPathId, string? layoutType = null, bool hideNotification = false)
		{
			var cmd = new UpdateAgentTaskPathNodePositionsCommand
			{
				AgentTaskPathId = agentTaskPathId,
				Nodes = nodes.Select(x => new DTO.AgentsInventory.AgentTaskPath.AgentTaskNodeDto
				{
					Id = new Guid(x.Id),
					X = x.x,
					Y = x.y,
				}).ToList(),
				LayoutType = layoutType
			};
			await apiContext.AgentTaskPath.UpdateNodePositions(cmd);
			// hideNotification lets callers save positions without showing a notice, for example
			// after an automatic layout.
			if (!hideNotification)
			{
				await Notify(localizer["Saved..."].Value);
			}
			return JsonSucced();
		}

		public async Task<IActionResult> RemoveNode(Guid id)
		{
			var response = await apiContext.AgentTaskPath.RemoveNodeAsync(id);
			// Success here depends on IsSuccess rather than a particular status code.
			if (!response.IsSuccess)
			{
				return BadRequest();
			}
			return NoContent();
		}

		public async Task<IActionResult> RemoveConnection(Guid from, Guid to)
		{
			// The connection is identified by its parent and child node Ids rather than by its own
			// Id.
			var response = await apiContext.AgentTaskPath.RemoveNodeConnectionAsync(from, to);
			if (!response.IsSuccess)
			{
				return BadRequest();
			}
			return NoContent();
		}
	}
}
