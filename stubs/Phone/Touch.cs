// Stand-in for the phone's touch screen: a finger lands on the topmost view at a point, and only shown views can be touched.
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.Phone
{
    public partial class Phone
    {
        /// <summary>A shown view of that name (StyleId), when the page holds the name more than once.</summary>
        static Element ShownNamed(Element root, string name) =>
            root.Descendants().OfType<VisualElement>().FirstOrDefault(v => v.StyleId == name && IsShown(v));

        /// <summary>Whether the view shows that text, or is an image of that file.</summary>
        static bool Shows(VisualElement v, string name) => Text(v) == name || (v is Image image && Source(image.Source) == name);

        /// <summary>The view of that name, text or image file inside row N of a list ("tap LIST N NAME").</summary>
        static Element InRow(Element list, int row, string name)
        {
            var cell = (list as ListView)?.TemplatedItems[row] as ViewCell ?? throw new System.InvalidOperationException("no rows");
            return cell.View.Descendants().Prepend(cell.View).OfType<VisualElement>().FirstOrDefault(v => IsShown(v) && (v.StyleId == name || Shows(v, name))) ?? throw new System.InvalidOperationException("no view " + name + " in row " + row);
        }

        /// <summary>Whether the view itself answers a tap.</summary>
        static bool TakesTaps(Element e) => e is Button || e is ImageButton || e is TouchEffect.TouchView || e is InputView || e is Switch || e is CheckBox ||
            (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        /// <summary>
        /// The view a finger on a view that takes no taps really touches: a later (so upper) shown sibling of the
        /// same grid cell that takes taps, or null when nothing covers it.
        /// </summary>
        static View CoveringTap(Element element)
        {
            if (!(element is View view) || !(view.Parent is Grid grid)) return null;
            int row = Grid.GetRow(view), column = Grid.GetColumn(view);
            for (int i = grid.Children.Count - 1; i > grid.Children.IndexOf(view); i--)
            {
                View upper = grid.Children[i];
                if (!upper.IsVisible || !TakesTaps(upper)) continue;
                int upperRow = Grid.GetRow(upper), upperColumn = Grid.GetColumn(upper);
                if (upperRow <= row && row < upperRow + Grid.GetRowSpan(upper) && upperColumn <= column && column < upperColumn + Grid.GetColumnSpan(upper))
                    return upper;
            }
            return null;
        }
    }
}
