// Stand-in for the NGUI-style UIButton and UIButtonScale of the game's uGUI port: the scripts only switch them on and
// off (their hover/press tinting and scaling react to a pointer the stand-in does not have).
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UIButtonScale : MonoBehaviour
{
}
