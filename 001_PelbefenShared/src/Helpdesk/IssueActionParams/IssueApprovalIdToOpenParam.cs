/*
 * Positional record carrying one nullable Guid, annotated with the Text data type.
 */
using System;
using System.Buffers.Text;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk.IssueActionParams
{
	public record IssueApprovalIdToOpenParam(
		[DataType(DataType.Text)]
		Guid? IssueApprovalIdToOpen)
	{
	}
}
