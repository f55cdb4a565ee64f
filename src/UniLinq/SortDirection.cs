/*
 * The two orders a sort can run in.
 */
namespace UniLinq
{
	internal enum SortDirection
	{
		Ascending = 0,
		Descending = 1,
	}
}
