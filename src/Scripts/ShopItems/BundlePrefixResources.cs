public class BundlePrefixResources : BundlePrefixAbstract<BundlePrefixResources>
{
}
