/*
 * List query for several persons by id, with an optional Top value that may be left null.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetBasePersonProtocolListQuery : BaseListQuery
{
    public List<Guid> PersonIds { get; set; }

    public int? Top { get; set; }
}
