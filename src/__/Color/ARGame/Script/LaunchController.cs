using UnityEngine;

public class LaunchController : MonoBehaviour
{
    [SerializeField]
    public Transform propsParent;

    [SerializeField]
    private PropsBase[] propsPrefabs;

    [SerializeField]
    private Transform[] launchPoints;

    [SerializeField]
    private float launchInterval = 1.5f;

    [SerializeField]
    private float launchSpeed = 5f;

    private float nextLaunchTime;

    private static LaunchController instance;

    public static LaunchController Instance
    {
        get { return LaunchController.instance; }
    }

    private void Awake()
    {
        LaunchController.instance = this;
    }

    public void StartLaunch()
    {
        this.nextLaunchTime = Time.time;
    }

    private void Update()
    {
        if (ARGameController.Instance.arGameState == ARGameController.ARGameState.Run && Time.time >= this.nextLaunchTime)
        {
            this.nextLaunchTime = Time.time + this.launchInterval;
            this.Launch();
        }
    }

    private void Launch()
    {
        Transform point = this.launchPoints[Random.Range(0, this.launchPoints.Length)];
        PropsBase props = Instantiate(this.propsPrefabs[Random.Range(0, this.propsPrefabs.Length)]);
        props.transform.parent = this.propsParent;
        props.transform.position = point.position;
        Rigidbody body = props.GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = point.forward * this.launchSpeed;
        }
    }
}
