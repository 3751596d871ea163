using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Session;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.Console.Extensions.HtmlExtensions;
using Pelbefen.Web.Console.Services.Navigation;
using Pelbefen.Web.Console.Views.Partial.Dashboards;
using System.ComponentModel.DataAnnotations;
