public abstract class BundlePrefixAbstract<T>
{
}
