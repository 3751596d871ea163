/*
 * Carries the contributor, reviewer and editor relation context ids as one immutable record.
 */
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public record KnowledgeBasePostRelationContextSet(
		Guid ContributorRelationContextId,
		Guid ReviewerRelationContextId,
		Guid EditorRelationContextId
	);

}
