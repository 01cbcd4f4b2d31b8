// Namespaces that the game's scripts name in using directives but take nothing from
// (Prime31's P31RestKit, and one of the original project's own plug-in namespaces).
namespace P31RestKit { internal static class Placeholder { } }
namespace ProfilerCheck { internal static class Placeholder { } }
