// Stand-in for the phone's list, picker and rotate gestures: a pull down on a list (pull-to-refresh), a choice in a
// picker's wheel and two fingers turning on the page.
using System;
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.Phone
{
    public partial class Phone
    {
        /// <summary>`pull NAME`: what a finger pulling a list down does, where the list allows it.</summary>
        private void Pull(Element element)
        {
            if (!(element is ListView list) || !list.IsPullToRefreshEnabled || !list.IsEnabled)
                throw new InvalidOperationException("nothing to pull");
            list.BeginRefresh();
        }

        /// <summary>`rotate`: what two fingers turning a quarter turn on the top page's MR.Gestures layout do.</summary>
        private void Rotate()
        {
            var top = Top ?? throw new InvalidOperationException("no page");
            var layout = top.Descendants().OfType<MR.Gestures.RelativeLayout>().FirstOrDefault(OnScreen) ?? throw new InvalidOperationException("nothing to rotate on " + top.GetType().Name);
            layout.HandleRotate(90);
        }

        /// <summary>`tap PICKER N`: the picker's item N chosen, as the wheel does once the picker is opened.</summary>
        private void Pick(Picker picker, int row)
        {
            if (!picker.IsVisible || !picker.IsEnabled || row < 0 || row >= picker.Items.Count)
                throw new InvalidOperationException("no item " + row + " in " + (picker.StyleId ?? "picker"));
            picker.SelectedIndex = row;
        }
    }
}
