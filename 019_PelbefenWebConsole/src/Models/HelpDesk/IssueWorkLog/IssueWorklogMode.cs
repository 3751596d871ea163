/*
 * Tells which of two modes an issue work log uses, WorkLenght as 0 and WorkRange as 1, with
 * WorkLenght also the default value.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.DTO;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog
{
    public enum IssueWorklogMode
    {
        WorkLenght = 0,
        WorkRange = 1
    }
}
