using System;

namespace MelreNia
{
    /// <summary>
    /// Os valores do NETRESOURCE da API de rede do Windows (Mpr.dll) que a busca de
    /// compartilhamentos usa.
    /// </summary>
    public enum ResourceScope
    {
        RESOURCE_GLOBALNET = 2
    }

    public enum ResourceType
    {
        RESOURCETYPE_DISK = 1
    }

    public enum ResourceDisplayType
    {
        RESOURCEDISPLAYTYPE_SHARE = 3
    }

    [Flags]
    public enum ResourceUsage
    {
        RESOURCEUSAGE_CONNECTABLE = 1,
        RESOURCEUSAGE_CONTAINER = 2,
        RESOURCEUSAGE_ATTACHED = 0x10,
        RESOURCEUSAGE_ALL = RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED
    }
}
