/*
 * Holds one-shot sound effects, each in its own non-looping AudioSource added to this GameObject.
 * Init loads all 54 clips from Resources/Sound into a fixed array, and an index into that array is
 * the sound number callers pass to Play. Init does its work only once. Play and SetVolume do
 * nothing until it has finished.
 */
using UnityEngine;

public class SoundClass : MonoBehaviour {
    /// <summary>
    /// Indexed 0 to 53; the order filled in by Init is the mapping from sound numbers to clips.
    /// </summary>
    AudioSource[] Sounds;

    bool initialized = false;

	public void Init()
	{
		if (initialized) { return; }

        Sounds = new AudioSource[54];
        Sounds[0] = LoadSound("AbilityUp");
        Sounds[1] = LoadSound("Absorb");
        Sounds[2] = LoadSound("AxeSwing");
        Sounds[3] = LoadSound("Bless");
        Sounds[4] = LoadSound("BluntSwing");
        Sounds[5] = LoadSound("Boom");
        Sounds[6] = LoadSound("Bow");
        Sounds[7] = LoadSound("Breath");
        Sounds[8] = LoadSound("Cancel");
        Sounds[9] = LoadSound("Casting");
        Sounds[10] = LoadSound("Cleanse");
        Sounds[11] = LoadSound("Coins");
        Sounds[12] = LoadSound("Confirm");
        Sounds[13] = LoadSound("Counter");
        Sounds[14] = LoadSound("CriticalHit");
        Sounds[15] = LoadSound("Curse");
        Sounds[16] = LoadSound("Death");
        Sounds[17] = LoadSound("Dispel");
        Sounds[18] = LoadSound("DragonStomp");
        Sounds[19] = LoadSound("Drain");
        Sounds[20] = LoadSound("EarthQuake");
        Sounds[21] = LoadSound("Equip");
        Sounds[22] = LoadSound("Error");
        Sounds[23] = LoadSound("Fireball");
        Sounds[24] = LoadSound("GetSpecialItem");
        Sounds[25] = LoadSound("Haste");
        Sounds[26] = LoadSound("Heal");
        Sounds[27] = LoadSound("Hit");
        Sounds[28] = LoadSound("Holy");
        Sounds[29] = LoadSound("Join");
        Sounds[30] = LoadSound("LargeExplosion");
        Sounds[31] = LoadSound("LevelUp");
        Sounds[32] = LoadSound("Lightning");
        Sounds[33] = LoadSound("Meteor");
        Sounds[34] = LoadSound("Missile");
        Sounds[35] = LoadSound("Monster");
        Sounds[36] = LoadSound("OpenChest");
        Sounds[37] = LoadSound("OpenLock");
        Sounds[38] = LoadSound("Seal");
        Sounds[39] = LoadSound("Shard");
        Sounds[40] = LoadSound("Shield");
        Sounds[41] = LoadSound("Slow");
        Sounds[42] = LoadSound("Summon");
        Sounds[43] = LoadSound("SwordSwing");
        Sounds[44] = LoadSound("TextPopup");
        Sounds[45] = LoadSound("Throw");
        Sounds[46] = LoadSound("Typhoon");
        Sounds[47] = LoadSound("Unarmed");
        Sounds[48] = LoadSound("Warp");
        Sounds[49] = LoadSound("DialogEnter");
        Sounds[50] = LoadSound("DialogExit");

        Sounds[51] = LoadSound("Berserk");
        Sounds[52] = LoadSound("Cleave");
        Sounds[53] = LoadSound("Pierce");

        // Set only after every slot is filled, so Play and SetVolume never work on a partly built
        // array.
        initialized = true;

        Debug.Log("Sound Initialized");
	}

	AudioSource LoadSound(string n)
	{
        AudioSource Temp;
		AudioClip SoundClip = Resources.Load("Sound/" + n) as AudioClip;
		// A missing clip is only logged, and the slot still gets a source with a null clip, so no
		// array entry stays empty after Init.
		if (SoundClip == null) {
			Debug.Log ("LoadSound " + n + " not found");
		}
        Temp = this.gameObject.AddComponent<AudioSource>();
        Temp.clip = SoundClip;
        Temp.playOnAwake = false;
        Temp.loop = false;
        return (Temp);
	}

    public void Play(int s)
    {
        if (!initialized) { return; }
        // Out-of-range numbers are ignored: with 54 sounds the valid values are 0 to 53.
        if (s < 0 || s > Sounds.Length - 1) { return; }
        Sounds[s].Play();
    }

    /// <summary>
    /// The level is not stored. A call made before Init is dropped, and the sources then keep their
    /// default volume.
    /// </summary>
    public void SetVolume(float v)
    {
        if (!initialized) { return; }
        for (int c = 0; c < Sounds.Length; c++)
        {
            if (Sounds[c] != null)
            {
                Sounds[c].volume = v;
            }
        }
    }

}
