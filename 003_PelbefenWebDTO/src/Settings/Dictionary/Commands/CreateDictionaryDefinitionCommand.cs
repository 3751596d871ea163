/*
 * Create request for a dictionary definition that sends its own Guid Id together with its list of
 * values. DictionaryValueType is a plain Int32 rather than an enum.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Commands;

public class CreateDictionaryDefinitionCommand : CreateCommand
{
	public Guid Id { get; set; }
	public String Name { get; set; }
	public List<DictionaryValueDto> Values { get; set; }
	public Boolean IsTree { get; set; }

	public Int32 DictionaryValueType { get; set; }
}
