// Namespace named by using lines of the game (nothing in it is used).
namespace Miscellaneous
{
}
