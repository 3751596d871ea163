using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Dictionaries;

/// <summary>
/// Represents a dictionary metadata record describing a reusable value list.
/// Dictionaries act as the logical grouping for dictionary values and can optionally
/// reference a data source (e.g. view, table, stored procedure, LINQ query,
/// enum, or JSON source) used to populate them.
/// </summary>
/// <remarks>
/// Inherits from <see cref="SoftDeleteEntity"/>, so audit tracking
/// (creator/modifier identifiers and timestamps) is handled automatically by the
/// `DbContext` implementation.
/// </remarks>
public class DictionaryDefinitionEF : SoftDeleteEntity
{
	/// <summary>
	/// Gets or sets the unique name (key) of the dictionary.
	/// Typically used to reference the dictionary programmatically.
	/// </summary>
	public String Name { get; set; }

	/// <summary>
	/// Gets or sets a human-readable title for the dictionary.
	/// </summary>
	public String? Title { get; set; }

	/// <summary>
	/// Gets or sets an optional descriptive text explaining what the dictionary represents.
	/// </summary>
	[StringLength(500)]
	public String? Description { get; set; }

	/// <summary>
	/// Gets or sets an optional data source that can be used to dynamically populate
	/// the dictionary values (e.g. a SQL view, table, LINQ query reference, or
	/// another supported source type).
	/// </summary>
	/// <remarks>
	/// Interpretation of this field depends on <see cref="SourceType"/>.
	/// </remarks>
	[StringLength(100)]
	public String? Source { get; set; }

	/// <summary>
	/// Gets or sets the type of source used to populate the dictionary values.
	/// </summary>
	public DictionarySourceType SourceType { get; set; }

	/// <summary>
	/// Gets or sets the collection of dictionary values associated with this dictionary.
	/// </summary>
	public ICollection<DictionaryValueEF> Values { get; set; } = new HashSet<DictionaryValueEF>();

	public Boolean IsTree { get; set; }

	public Int32 DictionaryValueType { get; set; }

	public Guid? SystemDictionaryCode { get; set; }
}
