public enum UIPopupIDEnum
{
	NULL
}
