using UnityEngine;

public class PropsController : MonoBehaviour
{
    private static PropsController instance;

    public static PropsController Instance
    {
        get { return PropsController.instance; }
    }

    private void Awake()
    {
        PropsController.instance = this;
    }

    public void StartArGame()
    {
        foreach (PropsBase props in LaunchController.Instance.propsParent.GetComponentsInChildren<PropsBase>())
        {
            Destroy(props.gameObject);
        }

        LaunchController.Instance.StartLaunch();
    }
}
