// Stand-in for outside namespaces the game imports but takes nothing from: JsonFx.Json (JsonFx), Apigee
// (Apigee SDK), Galrarex.Anxi.iPhone (the hub SDK's iOS part), Structures, DataTable, Solaris.SEARCH and
// Debugs (tool libraries). They only need to exist.
namespace JsonFx.Json
{
}

namespace Apigee
{
}

namespace Galrarex.Anxi.iPhone
{
}

namespace Structures
{
}

namespace DataTable
{
}

namespace Solaris.SEARCH
{
}

namespace Debugs
{
}
