using UnityEngine;

public class AniCallBack : StateMachineBehaviour
{
}
