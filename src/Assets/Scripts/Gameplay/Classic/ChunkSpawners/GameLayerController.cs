using UnityEngine;

public class GameLayerController : SingletonMonoBehaviour<GameLayerController>
{
}
