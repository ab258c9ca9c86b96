using System;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The images and sounds the pages share.
    /// </summary>
    public static class AnimationCLS
    {
        public static ImageSource Icon_PopupBackground = "PopupBG.png";
        public static ImageSource Icon_PopupHeader = "PopupHeader.png";
        public static ImageSource Icon_PopupFooter = "PopupFooter.png";
        public static ImageSource Icon_PopupPageClose = "PopupClose.png";
        public static ImageSource IconCircle_PopupPageClose = "PopupCloseCircle.png";

        public static IDisposable alertSounds;
        public static IDisposable BombEmojiSounds, CockEmojiSounds, CoinEmojiSounds, DogEmojiSounds, GhostEmojiSounds, KissEmojiSounds,
            MoneyMakerEmojiSounds, RoseEmojiSounds, TomatoEmojiSounds, TurtleEmojiSounds, WaterEmojiSounds, WinnerEmojiSounds;
    }
}
