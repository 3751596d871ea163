/*
 * Inline list query for logins with an optional person filter.
 */
using MediatR;
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserLogin.Queries;

public class GetUserLoginListInlineListQuery : BaseListQuery
{
    public Guid? PersonId { get; set; }
}
