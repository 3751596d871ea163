/*
 * List query taking a list of conditional group ids, null until set.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonsFromConditionalGroupQuery : BaseListQuery
  {
    public List<Guid> UserConditionalGroupIds { get; set; }
  }
}
