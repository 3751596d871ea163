/*
 * Bulk matrix update: a list of element ID and priority pairs plus category IDs to exclude.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

public class UpdateIssuePriorityMatrixCommand : UpdateCommand
{
    public List<IssuePriorityMatrixToUpdateDto> Elements { get; set; }
    public List<Guid> ExcludedCategoryIds { get; set; }
}
