namespace OBDAVEL.Views.Menu
{
    /// <summary>
    /// Raised by FontSizeSlide with the size picked: "Small", "Medium" or "Large".
    /// </summary>
    public delegate void FontSizeCommandDelegate(string StrSize);

    /// <summary>
    /// Raised by PostFlopSlide with the preset picked: "Disable", "Min", "1/2 Pot", "2/3 Pot", "3/4 Pot" or "% of Pot".
    /// </summary>
    public delegate void PostFlopCommandDelegate(string StrPreset);

    /// <summary>
    /// Raised by PreFlopSlide with the preset picked: "Disable", "Min" or "BigBlind".
    /// </summary>
    public delegate void PreFlopCommandDelegate(string StrPreset);
}
