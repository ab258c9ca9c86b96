namespace OBDAVEL.Views.CommanPages
{
    /// <summary>
    /// The banner an AppBanners view shows ("TopBanner" or "BottomBanner").
    /// </summary>
    public delegate void FromCallChangeEvent(string CallFrom);
}
