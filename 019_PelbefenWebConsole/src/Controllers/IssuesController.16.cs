using AutoMapper;
using DNTCaptcha.Core;
using Dates.Recurring;
using Flurl;
using FastReport.Web;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Authorization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Client.Core.AccessRole;
using Pelbefen.Web.ApiClient.Client.Core.AccessRoleButton;
using Pelbefen.Web.ApiClient.Client.Core.ViewWidget;
using Pelbefen.Web.ApiClient.Client.Core.ProficiencyLevel;
using Pelbefen.Web.ApiClient.Client.Core.UserGroup;
using Pelbefen.Web.ApiClient.Client.Core.ValueList;
using Pelbefen.Web.ApiClient.Client.Helpers;
using Pelbefen.Web.ApiClient.Client.HelpDesk.Issue;
using Pelbefen.Web.ApiClient.Client.HelpDesk.IssueType;
using Pelbefen.Web.ApiClient.Client.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Core.AccessRole;
using Pelbefen.Web.DTO.Core.AccessRoleButton;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.ValueList;
using Pelbefen.Web.DTO.Core.ViewWidget;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.Console.Security;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePreview;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using System;
using Pelbefen.Web.ApiClient.Client.CMDB.ConfigurationItem;
using CoreFormAttributeHelpers = Pelbefen.Web.Console.Models.Core.FormAttribute.FormAttributeHelpers;
using Kendo.Mvc.UI.Fluent;
using Pelbefen.Web.ApiClient.Client.HelpDesk.IssueComment;
using Pelbefen.Web.ApiClient.Client.HelpDesk.IssueEmailMessage;
using Pelbefen.Web.Console.Models.HelpDesk.IssueEmailMessage;
using Pelbefen.Web.ApiClient.Client.HelpDesk.Workflow;
using Pelbefen.Web.ApiClient.Client.Core.CustomButton;
using FilterDescriptor = Kendo.Mvc.FilterDescriptor;
using Pelbefen.Web.Console.Models.HelpDesk.IssueFollowUp;
using System.Security.Claims;
using Microsoft.AspNetCore.Hosting;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.HelpDesk.IssueRenotify;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Settings.UIViewDefinition;
using Pelbefen.Web.Console.Models.Calendar;
using Pelbefen.Web.Console.Models.Core.ViewWidget;
using FileResourceVM = Pelbefen.Web.Console.Models.Others.FileResourceVM;
using Pelbefen.Web.ApiClient.Client.Core.User;
using Pelbefen.Web.ApiClient.Client.Core.EmailTemplate;
using Pelbefen.Web.DTO.Core.EmailTemplate;
using Pelbefen.Web.Console.Hierarchy;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        public partial class IssueFormChangedResult
        {

        }
    }
}
