/*
 * Awake adds two AudioSources to this object: a looping one for the background clip and one for
 * one-shot effects. Every play reads GameController's saved flags, so GameController must exist
 * before Start and before any play call.
 */
namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Plays the background music and the 2D sound effects, as the player's sound settings allow.
    /// Clips are loaded by Resources path.
    /// </summary>
    public class SoundManager : SingletonMono<SoundManager>
    {
        /// <summary>
        /// This is read only once, in Awake, so changing it later does not reload the clip.
        /// </summary>
        public string soundBackPath = "Sound/Background";

        private AudioSource soundBack;

        private AudioSource soundEffect;

        private void Awake()
        {
            soundBack = gameObject.AddComponent<AudioSource>();
            soundBack.loop = true;
            // Resources.Load returns null when no clip is at the path, which leaves the source
            // with no clip.
            soundBack.clip = Resources.Load<AudioClip>(soundBackPath);
            soundEffect = gameObject.AddComponent<AudioSource>();
        }

        private void Start()
        {
            // Start runs after Awake, so soundBack exists when the saved setting is applied.
            SetEnableSoundBG();
        }

        public void PlayAudio2D(string path)
        {
            if (GameController.instance.userData.isEnableSoundEffect)
            {
                // PlayOneShot on the shared source mixes overlapping effects instead of cutting
                // one another off.
                soundEffect.PlayOneShot(Resources.Load<AudioClip>(path));
            }
        }

        public void StopSoundBack()
        {
            soundBack.Stop();
        }

        public void PauseSoundBack()
        {
            soundBack.Pause();
        }

        /// <summary>
        /// Plays (or resumes) the background music when it is enabled, and stops it otherwise.
        /// </summary>
        public void SetEnableSoundBG()
        {
            if (!GameController.instance.userData.isEnableSoundBG)
            {
                soundBack.Stop();
            }
            else if (!soundBack.isPlaying)
            {
                // The isPlaying check stops a call made while music is playing from restarting the
                // track.
                soundBack.Play();
            }
        }

        public void ZombieAttack(GameObject target)
        {
            PlayAudio2D("Sound/ZombieAttack");
        }

        public void PlayHeadShotSound()
        {
            PlayAudio2D("Sound/HeadShot");
        }

        public void ZombieDead(bool standing, BodyPart part)
        {
            // A head death takes priority over posture: with part Head, ZombieDeadHead plays even
            // when standing is false.
            PlayAudio2D(part == BodyPart.Head ? "Sound/ZombieDeadHead" : standing ? "Sound/ZombieDead" : "Sound/ZombieDeadCrawl");
        }

        public void ZombieExplosivePart(BodyPart part)
        {
            PlayAudio2D(part == BodyPart.Head ? "Sound/HeadExplode" : "Sound/BodyExplode");
        }
    }
}
