// Stand-ins for namespaces of outside libraries that the scripts import but take no type from: the TinyTeam UI
// framework (TinyTeam, TinyTeam.UI, TinyTeam.SB, TinyTeam.Debuger), PathologicalGames (PoolManager), DarkTonic's
// Master Audio, I2 Localization, BitStrap, and two of unknown origin (com.rankonredstudios.unibinding,
// @as.e2.ui.settings). A namespace with no type in it does not reach another assembly, so each holds one internal,
// empty marker class that nothing uses.
namespace TinyTeam.UI { internal static class NamespaceMarker { } }
namespace TinyTeam.SB { internal static class NamespaceMarker { } }
namespace TinyTeam.Debuger { internal static class NamespaceMarker { } }
namespace PathologicalGames { internal static class NamespaceMarker { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
namespace I2.Loc { internal static class NamespaceMarker { } }
namespace BitStrap { internal static class NamespaceMarker { } }
namespace com.rankonredstudios.unibinding { internal static class NamespaceMarker { } }
namespace @as.e2.ui.settings { internal static class NamespaceMarker { } }
