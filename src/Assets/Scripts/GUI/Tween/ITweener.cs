public interface ITweener : ITweenerMini
{
	void SetOnFinishedDelegate(TweenCallback del);

	void AddOnFinishedDelegate(TweenCallback del);

	void RemoveOnFinishedDelegate(TweenCallback del);
}
