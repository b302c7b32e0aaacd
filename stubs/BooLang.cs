// A stand-in for Boo.Lang and UnityScript.Lang, the UnityScript compiler's runtime libraries. The
// scripts name these namespaces and call nothing in them, so they stay empty.
namespace Boo.Lang
{
}

namespace UnityScript.Lang
{
}
