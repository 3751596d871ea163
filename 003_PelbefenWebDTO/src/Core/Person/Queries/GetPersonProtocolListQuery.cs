/*
 * List query for persons in PersonIds; Top is nullable, so it may be left unset.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonProtocolListQuery : BaseListQuery
  {
    public List<Guid> PersonIds { get; set; }
    public int? Top { get; set; }
  }
}
