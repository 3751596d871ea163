/*
 * List query for logins, narrowed by an optional person id; null means no person was given.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.DTO.Core.UserLogin.Queries;

public class GetUserLoginListQuery : BaseListQuery
{
    public Guid? PersonId { get; set; }
}
