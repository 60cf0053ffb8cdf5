// the envelope of every answer of the game server: {"code": 200, "msg": ..., "data": ...}
public class ResultType
{
	public const int SUCCESS_CODE = 200;

	public int code;
	public string msg;
}
