/*
 * Blood hit effect made of up to three particle systems, and any system left unassigned is
 * skipped. Emit bursts each system by its own count, while Play starts only the splat placer and
 * the drops and never the splash system.
 */
using UnityEngine;

public class BloodEffect : EffectBase {

    public ParticleSystem bloodSplatPlacer;
    public int bloodSplatCount = 1;

    public ParticleSystem splashyBloodDrops;
    public int dropCount = 5;

    public ParticleSystem splash;
    public int splashCount = 1;

    public override void Emit()
    {
        if (bloodSplatPlacer != null)
        {
            bloodSplatPlacer.Emit(bloodSplatCount);
        }

        if (splashyBloodDrops != null)
        {
            splashyBloodDrops.Emit(dropCount);
        }

        if (splash != null)
        {
            splash.Emit(splashCount);
        }
    }

    public override void Play()
    {
        if (bloodSplatPlacer != null)
        {
            bloodSplatPlacer.Play();
        }

        if (splashyBloodDrops != null)
        {
            splashyBloodDrops.Play();
        }
    }
}
