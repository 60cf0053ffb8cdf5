public interface IAoeComponent
{
	float AoeRange { get; }
}
