using System.Collections.Generic;

public static class MissionKeysConverter
{
    private static readonly Dictionary<LevelComponentType, List<MissionEventKey>> keysByComponentType = new Dictionary<LevelComponentType, List<MissionEventKey>>
    {
        { LevelComponentType.BuzzSawLow, new List<MissionEventKey> { MissionEventKey.BuzzSawLow, MissionEventKey.BuzzSawLow_Girl, MissionEventKey.BuzzSawLow_Lobby, MissionEventKey.BuzzSawLow_Ditch, MissionEventKey.BuzzSawLow_Racks } },
        { LevelComponentType.BuzzSawUp, new List<MissionEventKey> { MissionEventKey.BuzzSawUp, MissionEventKey.BuzzSawUp_Girl, MissionEventKey.BuzzSawUp_Lobby, MissionEventKey.BuzzSawUp_Ditch, MissionEventKey.BuzzSawUp_Racks } },
        { LevelComponentType.Banner, new List<MissionEventKey> { MissionEventKey.Banner, MissionEventKey.Baner_Girl, MissionEventKey.Baner_Lobby, MissionEventKey.Baner_Army, MissionEventKey.Baner_Racks } },
        { LevelComponentType.BarSmall, new List<MissionEventKey> { MissionEventKey.BarSmall, MissionEventKey.BarSmall_Girl, MissionEventKey.BarSmall_Lobby, MissionEventKey.BarSmall_Army, MissionEventKey.BarSmall_Racks } },
        { LevelComponentType.BarDoublee, new List<MissionEventKey> { MissionEventKey.BarDouble, MissionEventKey.BarDouble_Girl, MissionEventKey.BarDouble_Lobby, MissionEventKey.BarDouble_Army, MissionEventKey.BarDouble_Racks } },
        { LevelComponentType.Column, new List<MissionEventKey> { MissionEventKey.Column, MissionEventKey.Column_Girl, MissionEventKey.Column_Lobby, MissionEventKey.Column_Army, MissionEventKey.Column_Racks } },
    };

    // keys of all the zone variants of a component type; null where the component's own key says it all
    public static List<MissionEventKey> GetMissionKeysByComponentType(LevelComponentType componentType)
    {
        List<MissionEventKey> keys;
        return keysByComponentType.TryGetValue(componentType, out keys) ? keys : null;
    }
}
