// Stand-in for Rg.Plugins.Popup: MoveAnimationOptions, the side a popup animation comes from or goes to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
