/*
 * Ascending is 1 and Descending 2, so the default value 0 is neither.
 */
namespace calsalia.com.client;

public enum SortOrder { Ascending = 1, Descending }
