/*
 * Wraps the XNA MediaPlayer as a set of static songs and static calls. Load must run once with a
 * ContentManager before any song field is handed to Play, because every field stays null until
 * then. Play starts a song at once and sets whether the player repeats it. IsPlaying, Stop, Pause
 * and Resume pass straight through to MediaPlayer, which holds the only playback state.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class MusicManager
    {
        public static Song GameOver;
        public static Song CombatIntro;
        public static Song CombatLoop;
        public static Song MenuLoop;
        public static Song FunkBeat;
        public static Song Victory;
        public static Song Wind;
        public static Song Encounter;
        public static Song BossTheme;

        /// <summary>
        /// Asset paths are relative to the content root. A missing asset makes content.Load throw,
        /// which leaves the later fields unloaded.
        /// </summary>
        public static void Load(ContentManager content)
        {
            GameOver = content.Load<Song>("Songs/GameOver");
            CombatIntro = content.Load<Song>("Songs/CombatIntro");
            CombatLoop = content.Load<Song>("Songs/CombatThemeLoop");
            MenuLoop = content.Load<Song>("Songs/MenuThemeLoop");
            Victory = content.Load<Song>("Songs/Victory");
            FunkBeat = content.Load<Song>("Songs/FunkBeat");
            Wind = content.Load<Song>("Songs/Wind");
            Encounter = content.Load<Song>("Songs/Encounter");
            BossTheme = content.Load<Song>("Songs/BossTheme");
        }
        /// <summary>
        /// These hold a pending song change that Update reads. NextSong and NextSongLooping are
        /// applied together when the countdown ends.
        /// </summary>
        static int ChangeSongTimer;
        static Song NextSong;
        static bool NextSongLooping;

        /// <summary>
        /// A delayed song change. When ChangeSongTimer reaches zero, NextSong starts. Nothing sets
        /// the timer, so this branch never runs.
        /// </summary>
        public static void Update()
        {
            if(ChangeSongTimer > 0)
            {
                ChangeSongTimer--;
                if(ChangeSongTimer == 0)
                {
                    MediaPlayer.Play(NextSong);
                    MediaPlayer.IsRepeating = NextSongLooping;
                }
            }
        }

        /// <summary>
        /// IsRepeating is set after Play, so the looping flag applies to the song just started. It
        /// is a global player setting, so it stays in force for later songs until something changes
        /// it.
        /// </summary>
        public static void Play(Song song, bool looping)
        {
            MediaPlayer.Play(song);
            MediaPlayer.IsRepeating = looping;
        }
        public static bool IsPlaying()
        {
            if (MediaPlayer.State == MediaState.Playing)
                return true;
            else return false;
        }
        public static void Stop()
        {
            MediaPlayer.Stop();
        }
        public static void Pause()
        {
            MediaPlayer.Pause();
        }
        public static void Resume()
        {
            MediaPlayer.Resume();
        }
    }
}
