// Namespaces that the game's scripts name in using directives but take nothing from
// (Prime31's P31RestKit, and two of the original project's own plug-in namespaces).
namespace P31RestKit { internal static class Placeholder { } }
namespace SymemexLudoKing { internal static class Placeholder { } }
namespace ProfilerCheck { internal static class Placeholder { } }
