// Stand-in for the phone's sound player: a game sound played prints "sound: NAME".
using OBDAVEL.Models;

namespace OBDAVEL.Phone
{
    class Sound : IGameSound
    {
        private readonly Phone Phone;
        public Sound(Phone phone) { Phone = phone; }
        public void PlaySound(string SoundName) => Phone.Print("sound: " + SoundName);
    }
}
