// The program's namespaces that its files import; most of their content is in the files that use them.
global using Alchemy;

namespace Alchemy_AssetBundle_Interface
{
}

namespace DBPro
{
}

namespace FrameWork
{
}

namespace furnitureMgr
{
}

namespace Homework
{
}

namespace KeySpaceMgr
{
}

namespace UTIL
{
}

namespace MyClass
{
}

namespace attach
{
}

namespace Alchemy.WallLine2D
{
}

namespace ScriptCommon.misc
{
}

namespace script.floor
{
}

namespace script.ground
{
}

namespace script.pop
{
}

namespace script.wall
{
}

namespace script.Net
{
}

namespace script.resource
{
}

namespace script.widget
{
}

namespace script.EventCenter
{
}

namespace script.common.system
{
}

namespace script.OfflineImages.utils
{
}
