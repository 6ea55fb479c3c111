/*
 * Plays sound effects through one AudioSource. Each public Sound method passes its own clip to
 * PlaySound, which uses PlayOneShot, so a new sound layers over one still playing instead of
 * cutting it off. The clips and the source are filled in by the Loading scene's builder.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds. One instance, made in the Loading scene and kept across scenes; each
/// sound plays only while key_sound is 1.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController Instance;
    public AudioSource audioSound;
    public AudioClip buttonAllGame, attackSword, attackBow, attackMagic, attackGun, attackGunHero, attackCross,
        attackThunder, attackWolf, attackBuff, attackBombSkill, attackIceStorm, attackDropcoin, buffHealth, buffShield;

    void Awake()
    {
        // The first instance to wake becomes Instance and survives scene loads. Any later one,
        // such as a second AudioController built when Loading is built again, destroys its whole
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);
    }
    void PlaySound(AudioClip clip)
    {
        // Any other value of key_sound, 0 included, silences every sound.
        if (GameManager.key_sound == 1)
            audioSound.PlayOneShot(clip);
    }
    public void SoundButtonAllGame() { PlaySound(buttonAllGame); }
    public void SoundAttackSword() { PlaySound(attackSword); }
    public void SoundAttackBow() { PlaySound(attackBow); }
    public void SoundAttackMagic() { PlaySound(attackMagic); }
    public void SoundAttackGun() { PlaySound(attackGun); }
    public void SoundAttackGunHero() { PlaySound(attackGunHero); }
    public void SoundAttackCross() { PlaySound(attackCross); }
    public void SoundAttackThunder() { PlaySound(attackThunder); }
    public void SoundAttackWolf() { PlaySound(attackWolf); }
    public void SoundAttackBuff() { PlaySound(attackBuff); }
    public void SoundAttackBombSkill() { PlaySound(attackBombSkill); }
    public void SoundAttackIceStorm() { PlaySound(attackIceStorm); }
    public void SoundAttackDropcoin() { PlaySound(attackDropcoin); }
    public void SoundBuffHealth() { PlaySound(buffHealth); }
    public void SoundBuffShield() { PlaySound(buffShield); }
}
