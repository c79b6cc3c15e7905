// Stands in for the JsonFx JSON library: src names only its namespace in `using` lines, so the
// namespace is all that is kept. An assembly keeps a namespace only through a type in it, hence
// this empty internal class.
namespace JsonFx.Json
{
	internal static class JsonFxNamespace
	{
	}
}
