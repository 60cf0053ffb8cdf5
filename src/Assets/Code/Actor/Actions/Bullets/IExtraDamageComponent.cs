public interface IExtraDamageComponent
{
	bool IsExtraDamageEnabled { get; }

	bool IsAoeExtraDamageEnabled { get; }
}
