public interface IWeightComponent
{
	float Weight { get; }
}
