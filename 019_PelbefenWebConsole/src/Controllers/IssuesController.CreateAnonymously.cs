/*
 * Handles a form post that creates a help-desk issue without a signed-in user. It first checks the
 * tenant's setting for anonymous issues from the login page. It then records captcha and attribute
 * errors in ModelState, HTML-decodes the description and comment values, and maps the attributes
 * into a command sent to the API. On success it redirects to a confirmation action with the access
 * key the API returns; otherwise API messages are turned into ModelState errors and the form is
 * shown again.
 */
using AutoMapper;
using DNTCaptcha.Core;
using FastReport.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;


namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        [AllowAnonymous]
        [HttpPost]
        public async Task<IActionResult> CreateAnonymously(AnonymousIssueFormVM model)
        {
            // Set before any return so that every redisplayed view, including the one on
            // validation failure, carries the tenant.
            ViewBag.TenantId = model.TenantId;

            // When the tenant has this option off, the action answers 404 instead of showing form
            // errors.
            if (!await apiContext.Configuration.GetCreateAnonymousIssuesFromLoginPageOn(model.TenantId))
            {
                return NotFound();
            }

            // A wrong captcha does not end the request here; the error is only recorded, so
            // attribute errors are still collected and shown together with it.
            if (!_validatorService.HasRequestValidCaptchaEntry())
            {
                ModelState.AddModelError(_captchaOptions.CaptchaComponent.CaptchaInputName, _localizer["Wrong security code"].Value);
            }

            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription))
            {
                var descriptionAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription);
                // A null value becomes an empty string before decoding, so the description is
                // never left null; entities such as &amp; turn back into literal characters.
                descriptionAttribute.StringValue = HttpUtility.HtmlDecode(descriptionAttribute.StringValue ?? "");
            }

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var commentAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                commentAttribute.FormattedTextValue = HttpUtility.HtmlDecode(commentAttribute.FormattedTextValue ?? "");
            }

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            var command = new CreateAnonymousIssueCommand();

            command.TenantId = model.TenantId;
            command.AttributeValueList = model.MappAttributes(mapper);

            try
            {
                var response = await apiContext.Issues.CreateAnonymous(command);

                if (response.IsSuccess)
                {
                    return RedirectToAction("CreateAnonymouslyConfirmation", new
                    {
                        tenantId = model.TenantId,
                        accessKey = response.Content.AccessKey
                    });
                }

                // A 422 status marks rejected attribute values, and the first message text is
                // passed along so the errors can be attached to the matching attributes.
                if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Issue, ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                }

                // Runs for every unsuccessful status, 422 included, adding only error-level
                // messages under their own field keys; other levels are dropped.
                if (response.Metadata?.Messages != null)
                {
                    foreach (var message in response.Metadata.Messages.Where(x => x.MessageLevel == ResultMessageLevel.Error))
                    {
                        ModelState.AddModelError(message.Field, _localizer[message.Message].Value);
                    }
                }
            }
            catch
            {
                // Exceptions from the API call or from reading its response become one general
                // error under the empty key, not attached to any field.
                ModelState.AddModelError("", _localizer["There was a problem creating a new issue!"].Value);
            }

            // Reached on every path that did not redirect, redisplaying the form with the user's
            // input and the collected errors.
            return View(model);
        }
    }
}
