namespace Pelbefen.DataAccess.Entities.Models.Dictionaries;

public enum DictionarySourceType
{
}
