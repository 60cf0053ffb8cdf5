using System;

// Callbacks of the publisher SDK (SkyNet). The SDK is not present here, so none of them is ever raised.
public class SkyNetSDKController
{
#pragma warning disable 67
	public static event Action<bool> EnableScreenRecordState;
	public static event Action<bool> OnEnableCameraStateEvent;
	public static event Action<bool> OnEnableMicrophoneStateEvent;
	public static event Action<bool> QuestionaireState;
	public static event Action QuestionaireState2;
	public static event Action<string> QuestionaireReward;
	public static event Action GoogleLoginSuccess;
	public static event Action GoogleLoginFail;
#pragma warning restore 67
}
