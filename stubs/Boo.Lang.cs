// A stand-in for the Boo.Lang namespace, which no registry serves: the scripts import it, use none of it.
namespace Boo.Lang
{
}
