/// <summary>
/// How PlayerPrefs_Players.Sort orders the skins by price.
/// </summary>
public enum SortOrder { Ascending, Descending }
