using System.IO;
using System.Media;

namespace ObviRex.Cupcake
{
    /// <summary>
    /// Plays a wave sound from a stream.
    /// </summary>
    internal class Sound
    {
        private SoundPlayer m_Player;

        public Sound(Stream stream)
        {
            m_Player = new SoundPlayer(stream);
        }

        public void Play()
        {
            m_Player.Play();
        }
    }
}
