// Shown and hidden through the TweenColor (transparency) and TweenScale (star size) on its object, as GUIControl plays them.
public class GUITransparencyAndStarSizeControl : GUIControl
{
}
