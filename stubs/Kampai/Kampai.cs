// Stand-in for the Kampai utility library: only its namespace is imported.
namespace Kampai.Util
{
	internal static class KampaiPlaceholder { }
}
