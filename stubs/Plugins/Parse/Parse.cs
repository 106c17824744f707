// Stand-in for the Parse SDK: the scripts only import its namespace (UIPageMGR) and call nothing in it.
namespace Parse
{
	static class ParseClient { }
}
