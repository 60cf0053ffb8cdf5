// The platform part of the publisher SDK that LoadSkyNet gives out
public interface ISkyNet
{
    void RequestExit();
    void OpenCDKeyView();
}
