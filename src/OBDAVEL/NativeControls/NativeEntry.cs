/*
 * Adds bindable flags that only store a value, all defaulting to false. In this class they have no
 * effect, except IsOnlyNumbers, which the constructor's TextChanged handler reads to strip every
 * non-digit after each edit.
 */
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// Entry whose look (background, alignment, password mask) the platform renderer draws from
    /// these flags; IsOnlyNumbers keeps the text to digits.
    /// </summary>
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsLoginPassBGProperty = BindableProperty.Create("IsLoginPassBG", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsPlaneTextBGProperty = BindableProperty.Create("IsPlaneTextBG", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsTextAlignFromStartProperty = BindableProperty.Create("IsTextAlignFromStart", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsCustomtPasswordProperty = BindableProperty.Create("IsCustomtPassword", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create("IsOnlyNumbers", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsShowBGCProperty = BindableProperty.Create("IsShowBGC", typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsBorderlessProperty = BindableProperty.Create("IsBorderless", typeof(bool), typeof(NativeEntry), false);
        /// <summary>
        /// Unlike the others, this is created with CreateAttached and has no instance property, so
        /// it is read and written only through GetIsPlayerEntry and SetIsPlayerEntry, on any
        /// bindable object.
        /// </summary>
        public static readonly BindableProperty IsPlayerEntryProperty = BindableProperty.CreateAttached("IsPlayerEntry", typeof(bool), typeof(NativeEntry), false);

        public static bool GetIsPlayerEntry(BindableObject view) { return (bool)view.GetValue(IsPlayerEntryProperty); }
        public static void SetIsPlayerEntry(BindableObject view, bool value) { view.SetValue(IsPlayerEntryProperty, value); }

        public bool IsLoginPassBG
        {
            get { return (bool)GetValue(IsLoginPassBGProperty); }
            set { SetValue(IsLoginPassBGProperty, value); }
        }

        public bool IsPlaneTextBG
        {
            get { return (bool)GetValue(IsPlaneTextBGProperty); }
            set { SetValue(IsPlaneTextBGProperty, value); }
        }

        public bool IsTextAlignFromStart
        {
            get { return (bool)GetValue(IsTextAlignFromStartProperty); }
            set { SetValue(IsTextAlignFromStartProperty, value); }
        }

        public bool IsCustomtPassword
        {
            get { return (bool)GetValue(IsCustomtPasswordProperty); }
            set { SetValue(IsCustomtPasswordProperty, value); }
        }

        public bool IsOnlyNumbers
        {
            get { return (bool)GetValue(IsOnlyNumbersProperty); }
            set { SetValue(IsOnlyNumbersProperty, value); }
        }

        public bool IsShowBGC
        {
            get { return (bool)GetValue(IsShowBGCProperty); }
            set { SetValue(IsShowBGCProperty, value); }
        }

        public bool IsBorderless
        {
            get { return (bool)GetValue(IsBorderlessProperty); }
            set { SetValue(IsBorderlessProperty, value); }
        }

        public NativeEntry()
        {
            TextChanged += (sender, e) =>
            {
                // The flag is checked on each edit, not when it is set, so turning it on leaves
                // the existing text unfiltered until the next change; null or empty text is
                // skipped.
                if (IsOnlyNumbers && !string.IsNullOrEmpty(e.NewTextValue))
                {
                    // char.IsDigit accepts any Unicode decimal digit, not only 0-9; signs,
                    // separators and points are dropped, so "-1.5" becomes "15".
                    string Digits = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
                    // Setting Text raises TextChanged again; on that second pass nothing is
                    // stripped and the handler stops here, which keeps it from looping. Because of
                    // this, other subscribers are notified of both the raw text and the
                    // digits-only text.
                    if (Digits != e.NewTextValue)
                        Text = Digits;
                }
            };
        }
    }
}
