using UnityEngine;

public class FullScreenFXManager : SingletonMonoBehaviour<FullScreenFXManager>
{
}
