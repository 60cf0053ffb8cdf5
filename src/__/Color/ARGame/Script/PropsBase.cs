using UnityEngine;

public class PropsBase : MonoBehaviour
{
    public PropsBase.PropsTyps propsTyps;

    [SerializeField]
    private int score;

    [SerializeField]
    private float lifeTime = 3f;

    private float launchTime;

    private void Start()
    {
        this.launchTime = Time.time;
    }

    // a launched prop that flies away unshot costs one HP
    private void Update()
    {
        if (this.propsTyps != PropsTyps.Play && ARGameController.Instance.arGameState == ARGameController.ARGameState.Run && Time.time - this.launchTime >= this.lifeTime)
        {
            ARGameController.Instance.HP--;
            Destroy(this.gameObject);
        }
    }

    public void ShootDead()
    {
        switch (this.propsTyps)
        {
            case PropsTyps.Play:
                ARGameController.Instance.OnStartGame();
                break;
            case PropsTyps.FrisbeeRed:
                ARGameController.Instance.FrisbeeRedNum++;
                break;
            case PropsTyps.FrisbeeYellow:
                ARGameController.Instance.FrisbeeYellowNum++;
                break;
            case PropsTyps.OilDrum:
                ARGameController.Instance.OilDrumNum++;
                break;
            case PropsTyps.Helicopter:
                ARGameController.Instance.HelicopterNum++;
                break;
        }

        ARGameController.Instance.Score += this.score;
        Destroy(this.gameObject);
    }

    public enum PropsTyps
    {
        Play,
        FrisbeeRed,
        FrisbeeYellow,
        OilDrum,
        Helicopter
    }
}
