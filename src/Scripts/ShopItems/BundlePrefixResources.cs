using UnityEngine;

public class BundlePrefixResources : BundlePrefixAbstract<BundlePrefixResources>
{
    protected override string BundlePrefix { get { return Application.identifier; } }
}
