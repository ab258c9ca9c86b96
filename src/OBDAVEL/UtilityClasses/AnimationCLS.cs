using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The emojis a player can throw at the table from the own profile popup: name and image.
        /// </summary>
        public static Dictionary<string, string> objOwnEmojiSpriteBtn = new Dictionary<string, string>
        {
            { "Bomb", "EmojiBomb" }, { "Cock", "EmojiCock" }, { "Coin", "EmojiCoin" }, { "Dog", "EmojiDog" },
            { "Ghost", "EmojiGhost" }, { "Kiss", "EmojiKiss" }, { "MoneyMaker", "EmojiMoneyMaker" }, { "Rose", "EmojiRose" },
            { "Tomato", "EmojiTomato" }, { "Turtle", "EmojiTurtle" }, { "Water", "EmojiWater" }, { "Winner", "EmojiWinner" }
        };

        /// <summary>
        /// The default avatars a player can choose: name and image.
        /// </summary>
        public static Dictionary<string, string> ObjDefaultAvatar = new Dictionary<string, string>
        {
            { "Avatar1", "Avatar1" }, { "Avatar2", "Avatar2" }, { "Avatar3", "Avatar3" }, { "Avatar4", "Avatar4" },
            { "Avatar5", "Avatar5" }, { "Avatar6", "Avatar6" }, { "Avatar7", "Avatar7" }, { "Avatar8", "Avatar8" }
        };

        public static IDisposable alertSounds;
        public static IDisposable BombEmojiSounds, CockEmojiSounds, CoinEmojiSounds, DogEmojiSounds, GhostEmojiSounds, KissEmojiSounds,
            MoneyMakerEmojiSounds, RoseEmojiSounds, TomatoEmojiSounds, TurtleEmojiSounds, WaterEmojiSounds, WinnerEmojiSounds;
    }
}
