public interface IPausableComponent
{
	void SetPause(bool isPause);
}
