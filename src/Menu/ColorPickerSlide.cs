/*
 * Builds a vertical list of six colour rows once, in the constructor, from the Colors table. Each
 * row's tap handler raises ColorCommand with the colour parsed for that row, so subscribers only
 * ever receive one of the table's colours.
 */
using System;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.Views.Menu
{
    /// <summary>
    /// A drop-down list of chat colours: each row a swatch and its name; a tap raises
    /// ColorCommand with that colour.
    /// </summary>
    public class ColorPickerSlide : StackLayout
    {
        public event Action<Color> ColorCommand;

        /// <summary>
        /// Column 0 is the label shown and column 1 the hex value parsed into the swatch; rows
        /// appear in table order.
        /// </summary>
        private static readonly string[,] Colors = { { "White", "#FFFFFF" }, { "Gold", "#FFD700" }, { "Green", "#00FF00" },
            { "Red", "#FF0000" }, { "Sky Blue", "#00BFFF" }, { "Orange", "#FFA500" } };

        public ColorPickerSlide()
        {
            Spacing = 0;
            BackgroundColor = Color.FromHex("#191919");
            for (int i = 0; i < Colors.GetLength(0); i++)
            {
                // Declared inside the loop, so each tap handler captures its own row's colour
                // rather than the last one.
                Color ObjColor = Color.FromHex(Colors[i, 1]);
                var ObjRow = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(5, 2) };
                ObjRow.Children.Add(new BoxView { Color = ObjColor, WidthRequest = 20, HeightRequest = 20 });
                ObjRow.Children.Add(new Label { Text = Colors[i, 0], TextColor = Color.White, FontSize = 12, VerticalOptions = LayoutOptions.Center });
                var ObjTap = new TapGestureRecognizer();
                ObjTap.Tapped += (sender, e) =>
                {
                    // An exception thrown by any subscriber is caught here and logged with its
                    // message, so it never leaves the tap handler.
                    try
                    {
                        ColorCommand?.Invoke(ObjColor);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Menus-ColorPickerSlide-ColorTapped " + ex.Message.ToString());
                    }
                };
                ObjRow.GestureRecognizers.Add(ObjTap);
                Children.Add(ObjRow);
            }
        }
    }

    /// <summary>
    /// Adds nothing to ColorPickerSlide; it shows the same six rows and differs only by type.
    /// </summary>
    public class DealerColorPicker : ColorPickerSlide
    {
    }

    public class PlayerColorPicker : ColorPickerSlide
    {
    }

    public class WinningTextColorPicker : ColorPickerSlide
    {
    }
}
