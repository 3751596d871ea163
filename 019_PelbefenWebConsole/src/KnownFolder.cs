/// <summary>
/// Eleven user folders numbered in order, from Contacts at 0 to Videos at 10.
/// </summary>
public enum KnownFolder
{
  Contacts = 0,
  Desktop = 1,
  Documents = 2,
  Downloads = 3,
  Favorites = 4,
  Links = 5,
  Music = 6,
  Pictures = 7,
  SavedGames = 8,
  SavedSearches = 9,
  Videos = 10,
}
