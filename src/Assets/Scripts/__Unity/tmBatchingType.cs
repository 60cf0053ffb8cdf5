public enum tmBatchingType
{
    None,
    Static,
    Dynamic
}
