/*
 * List query whose only parameter of its own is a single PersonId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetAllAssignedAttachmentsToPersonQuery : BaseListQuery
{
    public Guid PersonId { get; set; }
}
