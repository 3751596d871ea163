/*
 * MediatR request for the issue categories used by one author, with a numeric limit on the number
 * of categories.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueCategoriesUsedbyUserListQuery : IRequest<ICommandResult>
{
    public Guid AuthorId { get; set; }
    public int LimitNumberOfCategories { get; set; }
}
