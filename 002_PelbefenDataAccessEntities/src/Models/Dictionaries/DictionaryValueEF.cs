using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.Dictionaries;

/// <summary>
/// Represents a concrete value entry within a dictionary definition.
/// Each record stores an identifier, a culture-specific name, an optional
/// description, and an ordering position used for presenting values.
/// </summary>
/// <remarks>
/// This table is typically used to persist values coming from external
/// or localized sources such as web APIs.
/// Inherits from <see cref="SoftDeleteEntity"/>, so audit tracking
/// (creator/modifier identifiers and timestamps) is handled automatically
/// by the data context.
/// </remarks>
public class DictionaryValueEF : SoftDeleteEntity
{
	/// <summary>
	/// Gets or sets the external source identifier for this dictionary value,
	/// typically corresponding to a unique key provided by the source system
	/// of the parent dictionary definition.
	/// </summary>
	[StringLength(50)]
	public String? ExternalKey { get; set; }

	/// <summary>
	/// Gets or sets the localized display name of the dictionary value.
	/// This value should represent the text intended for presentation
	/// to end users in the given culture.
	/// </summary>
	[StringLength(50)]
	public String Value { get; set; }

	/// <summary>
	/// Gets or sets an optional descriptive text providing further
	/// information about the meaning or context of the value.
	/// </summary>

	[StringLength(50)]
	public String? Description { get; set; }

	/// <summary>
	/// Gets or sets the culture code (RFC 4646 format, e.g. "en-US", "fr-FR", "tr-TR")
	/// that defines the language and regional formatting associated with this value.
	/// </summary>

	[StringLength(50)]
	public String? CultureCode { get; set; }

	/// <summary>
	/// Gets or sets the ordering position of the value within its parent dictionary.
	/// Used to control the presentation order when multiple entries exist.
	/// </summary>
	public Int32 OrderIndex { get; set; }

	/// <summary>
	/// The identifier of the dictionary definition this value belongs to.
	/// </summary>
	public Guid DictionaryDefinitionId { get; set; }

	/// <summary>
	/// Gets or sets the associated dictionary definition to which this value belongs.
	/// </summary>
	public DictionaryDefinitionEF DictionaryDefinition { get; set; }

	public String? FullPathValue { get; set; }

	public String? ExternalName { get; set; }

	public Guid? ParentId { get; set; }

	public Boolean HiddenForSelection { get; set; }

	public Guid? SystemValueCode { get; set; }

	public ICollection<DictionaryValueUserConditionalGroupEF> EligibleUserConditionalGroups { get; set; } = new HashSet<DictionaryValueUserConditionalGroupEF>();
}
