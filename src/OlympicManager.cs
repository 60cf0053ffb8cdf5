/*
 * Holds one process-wide static flag, isOlympic, which starts as false.
 */
using UnityEngine;
public class OlympicManager : MonoBehaviour
{
    #region Public members
    public static bool isOlympic = false;
    #endregion
}
