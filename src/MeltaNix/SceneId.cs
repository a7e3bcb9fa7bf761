namespace MeltaNix
{
    /// <summary>
    /// The scenes, by build index; End means no scene.
    /// </summary>
    public enum SceneId
    {
        DeathzoneCity = 0,
        Map = 1,
        Hospital = 2,
        Bridge = 3,
        Prison = 4,
        Subway_Station = 5,
        City_Corner = 6,
        End = 7
    }
}
