// Stands in for the LitJson library: src names only its namespace in a `using` line, so the
// namespace is all that is kept. An assembly keeps a namespace only through a type in it, hence
// this empty internal class.
namespace LitJson
{
	internal static class LitJsonNamespace
	{
	}
}
