/*
 * Launches an air strike. Use takes an AirStrike from the pool, feeds it the serialized strike
 * settings and raises the combo multiplier. The ability stays active until the strike raises
 * OnDone or the ability is stopped, and Pause and Resume are passed straight to the running
 * strike.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirStrikeAbility : Ability
{
    private const string AIRSTRIKE_DESCRIPTION = "ability.airstrike.desc";

    public static int AirstrikeDisabledRetainCount = 0;

    [SerializeField]
    private int strikesCount;
    [SerializeField]
    private float distance;
    [SerializeField]
    private float startDistance;
    [SerializeField]
    private float fxStartDistance;
    [SerializeField]
    private float explosionDelay;
    [SerializeField]
    private List<int> comboBoost;
    [SerializeField]
    private GameObject airStrikePrefab;
    [SerializeField]
    private float bonusTimeForCombo;

    private AirStrike airStrike;

    public float Distance
    {
        get { return distance; }
    }

    public int BonusValue { get; set; }

    public override string UpdateShopDescription()
    {
        // The shop text shows the current level's combo boost; when no upgrade remains, the maxed
        // text is put in front.
        string description = LocalisationManager.Instance.GetTextByKey(AIRSTRIKE_DESCRIPTION).Replace("%tag_target%", comboBoost[Level].ToString());
        return CanMakeUpgrade ? description : LocalisationManager.Instance.GetTextByKey(BOOSTER_MAXED) + description;
    }

    /// <summary>
    /// Empty override that does not call base.Update, so the base per-frame logic does not run for
    /// this ability.
    /// </summary>
    protected override void Update()
    {
        
    }

    protected override void Use()
    {
        base.Use();

        airStrike = ObjectPoolHelper.Clone(airStrikePrefab).GetComponent<AirStrike>();
        airStrike.OnDone += OnStrikesDone;
        airStrike.Use(startDistance, fxStartDistance, distance, explosionDelay, strikesCount);
        // The boost is comboBoost[Level] plus BonusValue, held for bonusTimeForCombo.
        MultiplierManager.Instance.IncreaseCurrentMultiplier(comboBoost[Level] + BonusValue, bonusTimeForCombo);
    }

    protected override void Stop()
    {
        base.Stop();

        if (airStrike != null)
        {
            // Unsubscribing before the strike goes back to the pool leaves no handler from this
            // ability on the pooled object.
            airStrike.OnDone -= OnStrikesDone;
            airStrike.Stop();
            airStrike = null;
        }
    }

    protected override void Pause()
    {
        base.Pause();
        
        airStrike.Pause();
    }

    protected override void Resume()
    {
        base.Resume();

        airStrike.Resume();
    }

    private void OnStrikesDone()
    {
        airStrike.OnDone -= OnStrikesDone;
        airStrike = null;
        // Clearing IsActived here ends the ability when the strike finishes on its own.
        IsActived = false;
    }
}
