// Stands in for MiniJSON: src names only its namespace in a `using` line, so the namespace is all
// that is kept. An assembly keeps a namespace only through a type in it, hence this empty internal
// class.
namespace MiniJSON
{
	internal static class MiniJSONNamespace
	{
	}
}
