/*
 * List query for one DocumentId; IsRelated is false unless the caller sets it.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonsToDocumentListQuery : BaseListQuery
  {
    public Guid DocumentId { get; set; }
    public bool IsRelated { get; set; }
  }
}
