/*
 * List query for the inline user-login grid that adds no filters of its own to the base list
 * query.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.DTO.Core.UserLogin.Queries;

public class GetUserLoginGridInlineListQuery : BaseListQuery
{
}
