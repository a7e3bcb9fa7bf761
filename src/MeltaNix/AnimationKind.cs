namespace MeltaNix
{
    /// <summary>
    /// How a zombie moves; the animType digit of a ConfigStepDistance id.
    /// </summary>
    public enum AnimationKind
    {
        Walk,
        Run,
        Crawl
    }
}
