/*
 * Update request for a dictionary definition with the create command's fields except Id, which it
 * does not declare.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Commands;

public class UpdateDictionaryDefinitionCommand : UpdateCommand
{
    public string Name { get; set; }
    public List<DictionaryValueDto> Values { get; set; }
    public bool IsTree { get; set; }

    public int DictionaryValueType { get; set; }
}
