/*
 * Magnet ability. While active and not paused, each frame it pulls toward the actor's chest any
 * coin ahead of the origin, within magnetizeDistance of the actor and not already pulled. Use
 * instantiates and shows the magnet visual, Stop hides it, and Pause and Resume are forwarded to
 * it.
 */
using UnityEngine;

public class MagnetAbility : Ability
{
    private const string MAGNET_DESCRIPTION = "ability.magnet.desc";
    [SerializeField]
    private float[] duration;
    [SerializeField]
    private float magnetizeDistance;
    [SerializeField]
    private MagnetController magnet;

    private MagnetController currentMagnet;

    public override float Duration
    {
        get
        {
            return base.Duration + duration[Level];
        }
    }

    protected override void Update()
    {
        base.Update();

        if(IsActived && !IsPaused)
        {
            // Iterates a snapshot, so coins leaving AllCoins during Magnetize do not disturb the
            // loop.
            foreach (Coin coin in Coin.AllCoins.ToArray())
            {
                IMagnetizable magnetizeCoin = coin;
                if(magnetizeCoin.Position.z > 0 && Vector3.Distance(magnetizeCoin.Position, Actor.Instance.CachedTransform.position) < magnetizeDistance && !magnetizeCoin.IsMagnetize)
                {
                    magnetizeCoin.Magnetize(Actor.Instance.Chest);
                }
            }
        }
    }

    public override string UpdateShopDescription()
    {
        string description = LocalisationManager.Instance.GetTextByKey(MAGNET_DESCRIPTION).Replace("%tag_target%", duration[Level].ToString());
        return CanMakeUpgrade ? description : LocalisationManager.Instance.GetTextByKey(BOOSTER_MAXED) + description;
    }

    protected override void Use()
    {
        base.Use();

        // A new instance is made each use with Instantiate rather than taken from the pool.
        currentMagnet = Instantiate<MagnetController>(magnet);
        currentMagnet.Show();
    }

    protected override void Stop()
    {
        base.Stop();

        currentMagnet.Hide(true);
        currentMagnet = null;
    }

    protected override void Pause()
    {
        base.Pause();

        currentMagnet.Pause();
    }

    protected override void Resume()
    {
        base.Resume();

        currentMagnet.Resume();
    }
}
