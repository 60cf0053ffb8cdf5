public enum RecordState
{
    None,
    idleRecord,
    startRecord,
    stopRecord
}
