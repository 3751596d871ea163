/*
 * Plain settings object for a user-synchronization rule action, holding a credential id, a
 * queueing flag, an optional organization id and optional field mappings.
 */
using ActiveDirectorySynchronizationConfiguration = Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
public class SynchronizeUsersWithMicrosoftGraphActionParams
{
	public Guid CredentialId { get; set; }
	public bool IsQueuable { get; set; }
	public Guid? OrganizationId { get; set; }
	/// <summary>
	/// Nullable, so readers must allow for no mapping list being given.
	/// </summary>
	public List<ActiveDirectorySynchronizationConfiguration.DirectoryServiceFieldMappingDto>? FieldMapping { get; set; }
}
