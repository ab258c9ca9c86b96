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

        public static ImageSource newrowbg = "newrowbg.png";
        public static ImageSource Image_Badbeat = "Icon_Badbeat.png";
        public static ImageSource Image_Private = "Icon_Private.png";
        public static ImageSource Image_Anonymous = "Icon_Anonymous.png";
        public static ImageSource Image_Runittwice = "Icon_Runittwice.png";
        public static ImageSource Image_Fast = "Icon_Fast.png";
        public static ImageSource Image_Turbo = "Icon_Turbo.png";
        public static ImageSource Image_Waiting = "Icon_Waiting.png";
        public static ImageSource Image_BombPot = "Icon_BombPot.png";
        public static ImageSource Image_User1 = "Icon_User1.png";

        public static IDisposable alertSounds;
        public static IDisposable BombEmojiSounds, CockEmojiSounds, CoinEmojiSounds, DogEmojiSounds, GhostEmojiSounds, KissEmojiSounds,
            MoneyMakerEmojiSounds, RoseEmojiSounds, TomatoEmojiSounds, TurtleEmojiSounds, WaterEmojiSounds, WinnerEmojiSounds;
    }
}
