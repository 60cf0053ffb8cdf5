using UnityEngine;

public class BuyPushManager : SingletonMonoBehaviour<BuyPushManager>
{
}
