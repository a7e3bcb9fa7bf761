namespace MeltaNix
{
    /// <summary>
    /// The effect stages of a special ability, columns Step1..Step6 of ConfigSkillSpAbEff.
    /// </summary>
    public enum SkillEffectStep
    {
        Step1,
        Step2,
        Step3,
        Step4,
        Step5,
        Step6
    }
}
