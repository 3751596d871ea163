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
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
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
using Kendo.Mvc.UI.Fluent;
using FilterDescriptor = Kendo.Mvc.FilterDescriptor;
using System.Security.Claims;
using Microsoft.AspNetCore.Hosting;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.Others;
using FileResourceVM = Pelbefen.Web.Console.Models.Others.FileResourceVM;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        public partial class IssueFormChangedResult
        {

        }
    }
}
