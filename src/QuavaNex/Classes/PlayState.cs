/*
 * Holds a sound file name, whether it is playing, and an untyped state object.
 */
namespace QuavaNex.Classes
{
    public class PlayState
    {
        public string SoundFileName { get; set; }

        public object StateInfo { get; set; }

        public bool IsPlaying { get; set; }

        public PlayState() { }
    }
}
