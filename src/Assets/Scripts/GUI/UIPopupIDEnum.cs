public enum UIPopupIDEnum
{
    NULL
}
