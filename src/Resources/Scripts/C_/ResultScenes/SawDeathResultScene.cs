/*
 * Saw death scene: after the base Show it puts the legs and torso into their result-scene state,
 * and after the base Hide it hides them again.
 */
using UnityEngine;

namespace ResultScenes
{
    public class SawDeathResultScene : BaseResultScene
    {
        public override void Show()
        {
            base.Show();
            character.BuddyLegs.ShowResultScene();   
            character.BuddyTorso.ShowResultScene();
        }

        public override void Hide()
        {
            base.Hide();

            character.BuddyLegs.HideLegs();
            character.BuddyTorso.Hide();
        }
    }
}
