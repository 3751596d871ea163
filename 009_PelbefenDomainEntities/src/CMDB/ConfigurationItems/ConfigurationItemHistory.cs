using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

/// <summary>
/// Represents a  history of attribute changes made to a  configuration item.
/// </summary>
/// <remarks>Each record captures details about a specific attribute modification, including the attribute definition,
/// old and new values, the configuration item on which the change occurred, and audit information about when and by whom the
/// change was made. This class is typically used for tracking and auditing changes to configuration items.</remarks>
public class ConfigurationItemHistory : BaseModel
{
    /// <summary>
    /// Gets or sets the identifier of the configuration item.
    /// </summary>
    public Guid ConfigurationItemId { get; set; }

    /// <summary>
    /// Gets or sets  the unique identifier of the attribute definition associated with the instance.
    /// </summary>
    public Guid? AttributeDefinitionId { get; set; }

    /// <summary>
    /// Gets or sets the previous value of the attribute, represented as a text string.
    /// </summary>
    public string OldValueText { get; set; }

    /// <summary>
    /// Gets or sets the new value text associated with this instance.
    /// </summary>
    public string NewValueText { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the previous value.
    /// </summary>
    public Guid? OldValueId { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the new value associated with this instance.
    /// </summary>
    public Guid? NewValueId { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the record was created.
    /// </summary>
    public DateTime? CreatedDate { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the item was removed.
    /// </summary>
    public DateTime? RemovedDate { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the resource was last modified.
    /// </summary>
    public DateTime? ModifiedAt { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the user that created the object.
    /// </summary>
    public Guid? CreatedById { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the user that performed the removal.
    /// </summary>
    public Guid? RemovedById { get; set; }


    /// <summary>
    /// Gets or sets the unique identifier of the user that last modified this object.
    /// </summary>
    public Guid? ModifiedById { get; set; }

    /// <summary>
    /// Gets or sets the configuration item associated with this instance.
    /// </summary>
    public ConfigurationItem ConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the attribute definition associated with this instance.
    /// </summary>
    public AttributeDefinition AttributeDefinition { get; set; }

    /// <summary>
    /// Gets or sets the identity of the user who created this instance.
    /// </summary>
    public UserIdentity CreatedBy { get; set; }

    /// <summary>
    /// Gets or sets the user identity associated with the removal of this item.
    /// </summary>
    public UserIdentity RemovedBy { get; set; }

    /// <summary>
    /// Gets or sets the user identity of the individual who last modified this instance.
    /// </summary>
    public UserIdentity ModifiedBy { get; set; }

    /// <summary>
    /// Creates a new instance of the <see cref="ConfigurationItemHistory"/> class based on the specified attribute
    /// change and related metadata.
    /// </summary>
    /// <remarks>The returned <see cref="ConfigurationItemHistory"/> object captures the details of the
    /// attribute change, including identifiers for the configuration item, attribute definition, and relevant metadata
    /// such as creation, removal, and modification timestamps and authors. This method is typically used to record
    /// historical changes to configuration item attributes for auditing or tracking purposes.</remarks>
    /// <param name="configurationItem">The configuration item to which the attribute change applies. Must not be null.</param>
    /// <param name="change">The attribute change to be recorded in the configuration item's history. Includes details about the change
    /// type, attribute identifier, and affected values.</param>
    /// <param name="changeAuthorIdentityId">The unique identifier of the user or system that initiated the attribute change. Can be null if the author
    /// is unknown or not applicable.</param>
    /// <param name="avalaibleAttributes">A list of available attribute definitions associated with the configuration item. Used to resolve the attribute
    /// definition for the change if it is not already specified.</param>
    /// <returns>A new instance of the <see cref="ConfigurationItemHistory"/> class populated with the details of the
    /// attribute change, timestamps, and author information.</returns>
    public static ConfigurationItemHistory FromConfigurationItemHistoryAttributeChange(ConfigurationItemToEdit configurationItem, AttributeChange change, Guid? changeAuthorIdentityId, List<AttributeDefinition> avalaibleAttributes)
    {
        // Starts as the all-zero Guid and is always overwritten below, because one of the two
        // branches always assigns it.
        var attributeId = new Guid();

        // An explicit definition id wins. Only when it is null is the definition looked up by its
        // system attribute code in the supplied list.
        if (change.AttributeDefinitionId != null) attributeId = change.AttributeDefinitionId.Value;
        else attributeId = avalaibleAttributes.First(a => a.SystemAttributeCode == change.SystemAttributeCode).Id;

        // Only the timestamp and author pair that matches the change type is filled. For example,
        // a Modify change sets ModifiedAt and ModifiedById and leaves the Created and Removed
        // pairs null. A change type other than Create, Remove or Modify leaves all six null. The
        // old and new values are copied as they are, whatever the type, so a Create may carry null
        // old values and a Remove null new values. Each non-null timestamp is taken from
        // DateTime.UtcNow when this method runs, not from the time the change itself was made.
        var temp = new ConfigurationItemHistory
        {
            ConfigurationItemId = configurationItem.Id,
            AttributeDefinitionId = attributeId,
            OldValueText = change.PreviousValueText,
            OldValueId = change.PreviousValueId,
            NewValueText = change.ValueText,
            NewValueId = change.ValueId,

            CreatedDate = change.ChangeType == AttributeChangeType.Create ? DateTime.UtcNow : default(DateTime?),
            RemovedDate = change.ChangeType == AttributeChangeType.Delete ? DateTime.UtcNow : default(DateTime?),
            ModifiedAt = change.ChangeType == AttributeChangeType.Update ? DateTime.UtcNow : default(DateTime?),

            CreatedById = change.ChangeType == AttributeChangeType.Create ? changeAuthorIdentityId : default(Guid?),
            RemovedById = change.ChangeType == AttributeChangeType.Delete ? changeAuthorIdentityId : default(Guid?),
            ModifiedById = change.ChangeType == AttributeChangeType.Update ? changeAuthorIdentityId : default(Guid?),
        };

        // The result is not attached to the ConfigurationItem, AttributeDefinition or user
        // navigation properties. Only the foreign key ids are set, so any code that reads the
        // navigations must load them separately.
        return temp;
    }
}
