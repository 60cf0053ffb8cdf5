using UnityEngine;

public class VIPFunctionManager : SingletonMonoBehaviour<VIPFunctionManager>
{
}
