/*
 * Holds the image sources, emoji and avatar tables the pages read, and plays named game sounds
 * through a platform service. Each ImageSource field is built from a file name through the
 * implicit string conversion, so that file has to exist in each platform's resources under exactly
 * that name. Sound playback goes through DependencyService, so nothing plays on a platform with no
 * IGameSound registered.
 */
using System;
using OBDAVEL.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The images and sounds the pages share.
    /// </summary>
    public static class AnimationCLS
    {
        /// <summary>
        /// These fields are static and shared by every page, so reassigning one changes the image
        /// everywhere it is read afterwards.
        /// </summary>
        public static ImageSource Icon_PopupBackground = "PopupBG.png";
        public static ImageSource Icon_PopupHeader = "PopupHeader.png";
        public static ImageSource Icon_PopupFooter = "PopupFooter.png";
        public static ImageSource Icon_PopupPageClose = "PopupClose.png";
        public static ImageSource HomeLobbyBG = "HomeLobbyBG.png";
        public static ImageSource IconCircle_PopupPageClose = "PopupCloseCircle.png";
        public static ImageSource newrowbg = "newrowbg.png";
        public static ImageSource Image_Clock = "Clock.png";
        public static ImageSource Image_User = "User.png";
        public static ImageSource Image_User1 = "User1.png";
        public static ImageSource Image_Cup = "Cup.png";
        public static ImageSource Image_SNG = "SNG.png";
        public static ImageSource Image_TourneyR = "TourneyR.png";
        public static ImageSource Image_TourneyA = "TourneyA.png";
        public static ImageSource Image_Fast = "Fast.png";
        public static ImageSource Image_Turbo = "Turbo.png";
        public static ImageSource Image_Private = "Private.png";
        public static ImageSource Image_Reentry = "Reentry.png";
        public static ImageSource Image_LateReg = "LateReg.png";
        public static ImageSource Image_Bounty = "Bounty.png";
        public static ImageSource Image_DoubleUp = "DoubleUp.png";

        public static ImageSource Image_Badbeat = "Icon_Badbeat.png";
        public static ImageSource Image_Anonymous = "Icon_Anonymous.png";
        public static ImageSource Image_Runittwice = "Icon_Runittwice.png";
        public static ImageSource Image_Waiting = "Icon_Waiting.png";
        public static ImageSource Image_BombPot = "Icon_BombPot.png";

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

        /// <summary>
        /// Disposable sound handles declared here and assigned nowhere in this class; each emoji
        /// named in objOwnEmojiSpriteBtn has a matching field below.
        /// </summary>
        public static IDisposable alertSounds;
        public static IDisposable BombEmojiSounds, CockEmojiSounds, CoinEmojiSounds, DogEmojiSounds, GhostEmojiSounds, KissEmojiSounds,
            MoneyMakerEmojiSounds, RoseEmojiSounds, TomatoEmojiSounds, TurtleEmojiSounds, WaterEmojiSounds, WinnerEmojiSounds;

        /// <summary>
        /// Plays one game sound (ENDTURN, CARDSHUFF, YOURTURN, POT, DEALCARD, CHECK, BET, RAISE, FOLD, ALLIN) on the device.
        /// </summary>
        public static void PlayGameSoundEffect(string SoundID)
        {
            try
            {
                // DependencyService.Get returns null when no platform implementation of IGameSound
                // is registered, and the null-conditional call then does nothing, so a missing
                // service is silent rather than an error.
                DependencyService.Get<IGameSound>()?.PlaySound(SoundID);
            }
            catch (Exception ex)
            {
                // Any failure inside the platform player is logged and swallowed, so a sound
                // problem never interrupts the game flow that asked for it.
                ModCommon.TraceLog("Error AnimationCLS-PlayGameSoundEffect " + ex.Message.ToString());
            }
        }
    }
}
