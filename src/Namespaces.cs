// Namespaces that src names only in using directives.
namespace TB.OwnCreate
{
}

namespace EL
{
}

namespace EK
{
}
