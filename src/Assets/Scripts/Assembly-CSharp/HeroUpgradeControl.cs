/*
 * Fills a list of perk rows for a hero outfit. Each row's index doubles as a perk level, used both
 * for the row's description and for whether the row is marked as reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroUpgradeControl : MonoBehaviour
{
    public List<HeroUpgradeItem> HeroUpradeItems;

    private void Start()
    {
    }

    public void UpdateHeroUpdateItem(HeroOutfit hero)
    {
        for (var i = 0; i < this.HeroUpradeItems.Count; i++)
        {
            HeroUpgradeItem heroUpdateIem = this.HeroUpradeItems[i];
            string str = PerkManager.HeroPercDescriptionByLevel(i, hero);
            heroUpdateIem.Title.text = str;
            // A row is marked when the hero's level is above its index. For example, Level 2 marks
            // rows 0 and 1 and leaves rows 2 and 3 unmarked, and Level 0 marks none. The default
            // icon shows in both cases.
            if (hero.Level > i)
            {
                heroUpdateIem.DefultIcon.gameObject.SetActive(true);
                heroUpdateIem.SelectIcon.gameObject.SetActive(true);
            }
            else
            {
                heroUpdateIem.DefultIcon.gameObject.SetActive(true);
                heroUpdateIem.SelectIcon.gameObject.SetActive(false);
            }
        }
    }
}
