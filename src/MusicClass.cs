/*
 * Plays background music from a fixed table of 19 tracks, loaded on demand from Resources/Music.
 * Init must be called before Play, because it creates the table entries; any later call to Init
 * returns at once. Play adds an AudioSource for a track the first time it is requested, ends the
 * current track through Stop, and records the new index in musicplaying. Stop pauses or stops the
 * current track depending on its pause flag. SetVolume updates the loaded tracks and also stores
 * the level that Play applies to later ones.
 */
using UnityEngine;

public class MusicClass : MonoBehaviour {
    bool initialized = false;

    class TrackClass
    {
        public bool loop;
        /// <summary>
        /// Replaced by the source LoadMusic creates when the track is first played; loaded records
        /// that this has happened.
        /// </summary>
        public AudioSource Music = new AudioSource();
        public string name = string.Empty;
        /// <summary>
        /// When set, an unforced Stop pauses this track instead of stopping it.
        /// </summary>
        public bool pause;
        public bool loaded;
    }

    TrackClass[] Tracks	= new TrackClass[19];

    /// <summary>
    /// Index of the current track, or -1 when none is playing.
    /// </summary>
    int musicplaying    = -1;

    float volume        = 1.0f;
    /// <summary>
    /// Next combat track to use, cycling through indices 1 to 3.
    /// </summary>
    int combatmusic     = 1;

	public void Init () {
        if (initialized) { return; }
        initialized = true;


        // Entries must exist before the names are set below and before Play or Stop read them.
        for (int c = 0; c < Tracks.Length; c++)
        {
            Tracks[c] = new TrackClass();
        }


        // The index of each entry is the number callers pass to Play; only tracks 7 and 18 are set
        // not to loop.
        int m = 0;
        Tracks[m].name = "TitleScreen";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 1;
        Tracks[m].name = "Battle_1";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 2;
        Tracks[m].name = "Battle_2";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 3;
        Tracks[m].name = "Battle_3";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 4;
        Tracks[m].name = "BossBattle";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 5;
        Tracks[m].name = "教堂";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 6;
        Tracks[m].name = "游侠网汉化";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 7;
        Tracks[m].name = "战败";
        Tracks[m].loop = false;
        Tracks[m].pause = false;

        m = 8;
        Tracks[m].name = "序章";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 9;
        Tracks[m].name = "Map1";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 10;
        Tracks[m].name = "Map2";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 11;
        Tracks[m].name = "Map3";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 12;
        Tracks[m].name = "Map4";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 13;
        Tracks[m].name = "Map5";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 14;
        Tracks[m].name = "城堡";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 15;
        Tracks[m].name = "商店";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

         m = 16;
        Tracks[m].name = "酒馆";
        Tracks[m].loop = true;
        Tracks[m].pause = false;

        m = 17;
        Tracks[m].name = "阿斯特拉";
        Tracks[m].loop = true;
        Tracks[m].pause = true;

        m = 18;
        Tracks[m].name = "Victory";
        Tracks[m].loop = false;
        Tracks[m].pause = false;
    }

    AudioSource LoadMusic(string n)
    {
        AudioSource Temp;
        AudioClip SoundClip = Resources.Load("Music/" + n) as AudioClip;
        // A missing clip is only logged. The source is still added with a null clip, and Play then
        // marks the track loaded, so the lookup is not retried.
        if (SoundClip == null)
        {
            Debug.Log("LoadMusic " + n + " not found");
        }
        Temp = this.gameObject.AddComponent<AudioSource>();
        Temp.clip = SoundClip;
        Temp.playOnAwake = false;
        return (Temp);
    }

    public void Play(int m, bool stopfirst = false)
    {
        //battle music special
        if (m == 1) {
            if (combatmusic <= 3) {
                m = combatmusic;
                combatmusic++;
            } else {
                combatmusic = 1;
                m = combatmusic;
            }
        }
        Debug.Log("Music.PLay " + m);

        // Each track is loaded at most once and then reused.
        if (!Tracks[m].loaded) {
            Tracks[m].Music = LoadMusic(Tracks[m].name);
            Tracks[m].loaded = true;
        }

        // Ends the previous track only after loading; stopfirst forces a full stop instead of a
        // pause.
        Stop(stopfirst);

        // Loop and volume are applied on every play, so a track loaded after a SetVolume call
        // still gets the current level.
        Tracks[m].Music.loop    = Tracks[m].loop;
        Tracks[m].Music.volume  = volume;
        Tracks[m].Music.Play();
        musicplaying = m;
    }

    public int GetMusicPlaying() {
        return musicplaying;
    }

    public void Stop(bool forcestop = false)
    {
        // With no current track there is nothing to stop, so repeated calls return here.
        if (musicplaying == -1) { return; }
        if (forcestop)
        {
            Tracks[musicplaying].Music.Stop();
        }
        else if (Tracks[musicplaying].pause)
        {
            Tracks[musicplaying].Music.Pause();
        }
        
        else
        {
            Tracks[musicplaying].Music.Stop();
        }
        // A paused track is no longer current, so later Stop calls do not reach it;
        // StopAllPausedTracks does.
        musicplaying = -1;
    }

    public void StopAllPausedTracks()
    {
        // Stops every loaded track whatever its pause flag, and leaves musicplaying unchanged.
        for (int c = 0; c < Tracks.Length; c++)
        {
            if (Tracks[c].loaded)
            {
                Tracks[c].Music.Stop();
            }
        }
    }

    public void SetVolume(float v)
    {
        // Stored so that tracks loaded later get this volume when Play runs.
        volume = v;
        for (int c = 0; c < Tracks.Length; c++) {
            if (Tracks[c].loaded) {
                Tracks[c].Music.volume = volume;
            }
        }
    }

}
