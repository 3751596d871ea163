namespace Pelbefen.Shared;

/// <summary>
/// Special default values of an attribute; stored as "[Name]" (see SpecialAttributeValueExt), so
/// the member names are the stored text.
/// </summary>
public enum SpecialAttributeValue
{
    NoneValue,
    Self,
    CurrentUser,
    LoggedInUser,
    CurrentlyLoggedInUserOrPerson,
    Autogen,
}
