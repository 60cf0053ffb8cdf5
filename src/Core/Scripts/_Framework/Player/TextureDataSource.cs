public enum TextureDataSource
{
    StreamingAssets,
    WWW
}
