// the black overlay behind popups: PlayForward fades it in, PlayReverse fades it out
public class ExcessiveBlack : TweenAlpha
{
}
