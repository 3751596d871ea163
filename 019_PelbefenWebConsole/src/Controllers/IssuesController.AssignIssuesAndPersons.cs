/*
 * Links child issues, template-created issues and people to a parent issue, and checks whether a
 * submitted issue form still matches the attributes the server would now show. The GET actions
 * return a partial view that carries a selection model. The POST actions validate the model, build
 * a command, call the API client and merge API errors into ModelState. Each POST then replies with
 * JSON holding isSuccess, plus the re-rendered partial view when it fails, so the client can
 * redraw the dialog. The person actions first pass the relation context through a shared
 * permission helper. CheckIssueFormChanged sends the current values to the API and compares the
 * visible attribute sets it gets back with the posted ones.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using NCalc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using System.Net;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Needs model.FormId to be set, since .Value throws on null. The result holds two flags
        /// plus the visibility data, so the caller can rebuild the form from it.
        /// </summary>
        private async Task<IssueFormChangedResult> CheckIssueFormChanged(IssueFormVM model)
        {
            IssueFormChangedResult result = new();
            List<AttributeValueForManipulationDto> attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();
            // The posted values are mapped to DTOs and sent along, so the server can work out
            // visibility from the values as they stand now, not as they were saved.
            ApiResponse<FormAttributesVisibilityDto> visibilityResult = await apiContext.FormAttributeClient.WithChildren().GetAllVisibleAttributeForForm(model.FormId.Value, FormDefinitionType.Issue, model.IssueCategoryId, null, model.IssueId, attributeDtos);

            FormAttributesVisibilityDto attributesVisibility = visibilityResult.Content;
            // Only visible attributes that own sub-forms are collected here; SubFormChanged is
            // checked against these ids alone.
            List<Guid> attrWitchChildrenIds = attributesVisibility.VisibleFormAttributes.Where(x => x.Children != null && x.Children.Any()).Select(x => x.Attribute.Id).ToList();

            // The form counts as changed if the counts differ or if either side has an id the
            // other lacks. Example: posted [A,B] and visible [A,C] have equal counts, but C is
            // missing from the posted list, so the result is true.
            result.FormChanged = attributeDtos.Count != attributesVisibility.VisibleFormAttributes.Count
                || attributesVisibility.VisibleFormAttributes.Any(va => !attributeDtos.Any(fa => fa.AttributeId == va.Attribute.Id))
                || attributeDtos.Any(a => !attributesVisibility.VisibleFormAttributes.Any(va => va.Attribute.Id == a.AttributeId));
            // For attributes with children, this compares how many values are selected with how
            // many value-with-attributes entries were posted. A null list yields a null Count, so
            // null against an empty list (0) also counts as changed.
            result.SubFormChanged = model.Attributes.Where(x => attrWitchChildrenIds.Contains(x.Attribute.Id.Value))
            .Any(x => x.IdValueList?.Count != x.IdValueWithAttributesList?.Count);

            // Walks every selected value that carries its own sub-attributes and compares them
            // with the server's visible sub-attributes for the same parent attribute and value. A
            // break leaves only the inner loop; the outer loop goes on, but FormChanged stays
            // true.
            foreach (FormAttributeValueVM attr in model.Attributes.Where(x => x.IdValueWithAttributesList != null).ToList())
            {
                foreach (ValueWithAttributesVM attrValue in attr.IdValueWithAttributesList)
                {
                    // The match uses attr.Id and the value's IdValue. A value with no entry in
                    // VisibleSubAttributes is skipped and never marks a change.
                    var subAttr = attributesVisibility.VisibleSubAttributes.FirstOrDefault(x => x.ParentAttributeId == attr.Id && x.ParentAttributeValue == attrValue.IdValue);
                    if (subAttr != null)
                    {
                        // The count comparison runs first, so the sorted id comparison below only
                        // runs when both sides have the same number of entries.
                        if (subAttr.VisibleFormAttributes.Count != attrValue.Attributes.Count)
                        {
                            result.FormChanged = true;
                            break;
                        }
                        else
                        {
                            // Both id lists are sorted, so order does not matter. Posted
                            // sub-attributes whose Id is null are dropped: with visible [X,Y] and
                            // posted [X,(no id)], the counts match (2) but [X] differs from [X,Y],
                            // so the form is marked changed.
                            bool isSameSideAttr = subAttr.VisibleFormAttributes.Select(x => x.Id).ToList()
                           .OrderBy(x => x).SequenceEqual(attrValue.Attributes.Where(x => x.Id.HasValue).Select(x => x.Id.Value).ToList()
                           .OrderBy(x => x));
                            if (!isSameSideAttr)
                            {
                                result.FormChanged = true;
                                break;
                            }
                        }
                    }
                }
            }


            result.AttributesVisibility = attributesVisibility;


            return result;
        }


        /// <summary>
        /// Opens the child-issue picker. The first cost center related to the parent issue is
        /// passed on, or null if there is none. The grid is initialized before the view is built
        /// because the partial view renders it.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public async Task<IActionResult> AssignIssue(Guid parentIssueId, Guid? relationContextId, Guid? issueTypeId, bool addAsParent, string filter)
        {
            var costCenters = await apiContext.CostCenters.GetAllRelatedToIssue(parentIssueId, null);
            var costCenterId = costCenters.FirstOrDefault()?.Id;
            var grid = new IssueSelectGridVM();
            await grid.Initialize(apiContext, translationService);
            return PartialView("AssignIssue", new SelectChildIssueVM()
            {
                ParentIssueId = parentIssueId,
                RelationContextId = relationContextId,
                CostCenterId = costCenterId,
                IssueTypeId = issueTypeId,
                AddAsParent = addAsParent,
                SelectGrid = grid,
                FilterExpression = filter
            });
        }
        /// <summary>
        /// The grid is rebuilt first because it is not posted back, and every re-render of the view
        /// below needs it. Validation runs twice: once on the bound model, then on errors the API
        /// returns through ApplyModelErrors.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public async Task<IActionResult> AssignIssue(SelectChildIssueVM model)
        {
            var grid = new IssueSelectGridVM();
            await grid.Initialize(apiContext, translationService);
            model.SelectGrid = grid;
            if (!this.ModelState.IsValid)
            {
                string viewStr = await this.RenderViewAsync("AssignIssue", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }
            try
            {
                // AddAsParent is passed to the API unchanged; this method does not read it.
                AssignIssuesToIssueCommand command = new()
                {
                    IssueId = model.ParentIssueId,
                    ChildIsssueIds = model.Issues,
                    RelationContextId = model.RelationContextId,
                    AddAsParent = model.AddAsParent
                };
                ApiResponse<IssueDto> result = await apiContext.Issues.AssignIssues(command);
                ApplyModelErrors(result);
                if (!this.ModelState.IsValid)
                {
                    string viewStr = await this.RenderViewAsync("AssignIssue", model, true);
                    return this.Json(new { isSuccess = false, viewString = viewStr });
                }
            }
            catch (Exception ex)
            {

                // An exception's message is added as a model-level error, so it shows in the
                // re-rendered dialog instead of ending the request.
                this.ModelState.AddModelError("", ex.Message);
                string viewStr = await this.RenderViewAsync("AssignIssue", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }

            return this.Json(new { isSuccess = true });
        }

        /// <summary>
        /// Opens the template picker. Only the ids needed by the later POST are placed in the view
        /// model.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public IActionResult AssignIssueFromTemplate(Guid parentIssueId, Guid? issueTypeId, bool addAsParent)
        {
            return PartialView("AssignIssueFromTemplate", new SelectChildIssueTemplateVM()
            {
                ParentIssueId = parentIssueId,
                IssueTypeId = issueTypeId,
                AddAsParent = addAsParent
            });
        }
        /// <summary>
        /// Works in two steps: it creates an issue from the chosen template, then links that new
        /// issue to the parent.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public async Task<IActionResult> AssignIssueFromTemplate(SelectChildIssueTemplateVM model)
        {
            if (!this.ModelState.IsValid)
            {
                string viewStr = await this.RenderViewAsync("AssignIssueFromTemplate", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }
            try
            {
                CreateIssueFromTemplateCommand createCommand = new()
                {
                    IssueTemplateId = model.IssueTemplateId
                };
                ApiResponse<IssueDto> createResult = await apiContext.Issues.CreateFromTemplateAsync(createCommand);
                // The link is made only when creation returns 201 Created. Neither response is
                // turned into model errors here, so any outcome that throws no exception replies
                // isSuccess true.
                if (createResult.StatusCode == HttpStatusCode.Created)
                {
                    AssignIssuesToIssueCommand assignCommand = new()
                    {
                        IssueId = model.ParentIssueId,
                        ChildIsssueIds = new List<Guid>() { createResult.Content.Id },
                        AddAsParent = model.AddAsParent
                    };
                    ApiResponse<IssueDto> assignResult = await apiContext.Issues.AssignIssues(assignCommand);
                }
            }
            catch (Exception ex)
            {

                this.ModelState.AddModelError("", ex.Message);
                string viewStr = await this.RenderViewAsync("AssignIssueFromTemplate", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }

            return this.Json(new { isSuccess = true });
        }

        /// <summary>
        /// Decides whether the user may manage people for a given relation context. A null context
        /// counts as Assignee. Examples: null or Assignee needs PossibilityToAssignAssigneePerson;
        /// Observer needs PossibilityToAssignObserver; any other context id is always refused.
        /// </summary>
        private bool CheckIssuePersonRelationContextAndPermissionCondition(Guid? relationContextId)
        {
            if (relationContextId != null && relationContextId != IssuePersonRelationContextCode.Assignee && relationContextId != IssuePersonRelationContextCode.Observer)
            {
                return false;
            }
            if ((relationContextId == null || relationContextId == IssuePersonRelationContextCode.Assignee) && !this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
            {
                return false;
            }
            if (relationContextId == IssuePersonRelationContextCode.Observer && !this.User.HasPermission(PermissionCode.PossibilityToAssignObserver))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The permission check lives inside the action rather than in an attribute, because the
        /// permission needed depends on the relationContextId argument.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult AssignPersons(Guid issueId, Guid? relationContextId)
        {
            if (!CheckIssuePersonRelationContextAndPermissionCondition(relationContextId))
            {
                return this.Forbid();
            }
            return PartialView("AssignPersons", new SelectIssueChildPersonsVM()
            {
                ParentIssueId = issueId,
                RelationContextId = relationContextId
            });
        }
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignPersons(SelectIssueChildPersonsVM model)
        {
            // The check is repeated on POST because the posted RelationContextId can differ from
            // the one the dialog was opened with.
            if (!CheckIssuePersonRelationContextAndPermissionCondition(model.RelationContextId))
            {
                return this.Forbid();
            }
            if (!this.ModelState.IsValid)
            {
                string viewStr = await this.RenderViewAsync("AssignPersons", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }
            try
            {
                // The system code is resolved to the stored relation context record, and its Id is
                // what the command sends. Null falls back to Assignee, the same default the
                // permission helper uses.
                var IssueRelationContextDto = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(model.RelationContextId ?? IssuePersonRelationContextCode.Assignee);

                // When several people are assigned at once, AddAnotherAssigneePerson is always
                // true. The single-person action takes this value from the user instead.
                AssignPersonsToIssueCommand command = new()
                {
                    IssueId = model.ParentIssueId,
                    RelationContextId = IssueRelationContextDto.Id,
                    PersonIds = model.PersonIds,
                    AddAnotherAssigneePerson = true
                };
                ApiResponse<IssueDto> result = await apiContext.Issues.AssignPersons(command);
                ApplyModelErrors(result);
                if (!this.ModelState.IsValid)
                {
                    string viewStr = await this.RenderViewAsync("AssignPersons", model, true);
                    return this.Json(new { isSuccess = false, viewString = viewStr });
                }
            }
            catch (Exception ex)
            {

                this.ModelState.AddModelError("", ex.Message);
                string viewStr = await this.RenderViewAsync("AssignPersons", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }

            return this.Json(new { isSuccess = true });
        }

        /// <summary>
        /// Single-person variant of the picker; the same permission check as the multi-person GET
        /// runs first.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult AssignPerson(Guid issueId, Guid? relationContextId)
        {
            if (!CheckIssuePersonRelationContextAndPermissionCondition(relationContextId))
            {
                return this.Forbid();
            }
            return PartialView("AssignPerson", new SelectIssueChildPersonVM()
            {
                ParentIssueId = issueId,
                RelationContextId = relationContextId
            });
        }
        /// <summary>
        /// Unlike the other POSTs, there is no ModelState check before the API call. If PersonId is
        /// null, .Value throws, and the catch block turns that into an error reply.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignPerson(SelectIssueChildPersonVM model, bool fillFormBeforeSave = false)
        {
            if (!CheckIssuePersonRelationContextAndPermissionCondition(model.RelationContextId))
            {
                return this.Forbid();
            }
            try
            {
                var IssueRelationContextDto = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(model.RelationContextId ?? IssuePersonRelationContextCode.Assignee);

                AssignPersonsToIssueCommand command = new()
                {
                    IssueId = model.ParentIssueId,
                    RelationContextId = IssueRelationContextDto.Id,
                    PersonIds = new List<Guid> { model.PersonId.Value },
                    AddAnotherAssigneePerson = model.AddAnotherAssigneePerson
                };
                // With fillFormBeforeSave the command is only built and returned as JSON, without
                // calling the API. This lets the client hold it and send it later along with the
                // rest of the form.
                if (fillFormBeforeSave)
                {
                    return Json(new
                    {
                        isSuccess = true,
                        command = command
                    });
                }
                else
                {
                    ApiResponse<IssueDto> result = await apiContext.Issues.AssignPersons(command);
                    ApplyModelErrors(result);
                }

                // Reached only after a real API call, since the fillFormBeforeSave branch has
                // already returned.
                if (!this.ModelState.IsValid)
                {
                    string viewStr = await this.RenderViewAsync("AssignPerson", model, true);
                    return this.Json(new { isSuccess = false, viewString = viewStr });
                }
            }
            catch (Exception ex)
            {

                this.ModelState.AddModelError("", ex.Message);
                string viewStr = await this.RenderViewAsync("AssignPerson", model, true);
                return this.Json(new { isSuccess = false, viewString = viewStr });
            }

            // The reply matches the other POST actions, so the client can handle every dialog on
            // this controller the same way.
            return this.Json(new { isSuccess = true });
        }
    }
}
