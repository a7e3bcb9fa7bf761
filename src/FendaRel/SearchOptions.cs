using System;

namespace FendaRel
{
    /// <summary>
    /// How a child name is matched: the whole name, its start or its end, with or without case.
    /// </summary>
    [Flags]
    public enum SearchOptions
    {
        Full = 0,
        StartWith = 1,
        EndWith = 2,
        IgnoreCase = 4
    }
}
