/*
 * Fills one achievement row. The title and progress texts share one color, and the icon sprite is
 * looked up by name in the ArGame sprite set. The icon background gets its own color, and a marker
 * shows when the achievement is newly completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsItem : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Image icoImage;

    [SerializeField]
    private Image icoBgImage;

    [SerializeField]
    private Text instructionsText;

    [SerializeField]
    private Text progressText;

    [SerializeField]
    private GameObject newAch;

    public void InitUI(string title,string icoName, string instructions,string progress,Color color,Color bgColor,bool isNewAch = false)
    {
        this.titleText.text = title;
        this.titleText.color = color;
        this.icoImage.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.ArGame, icoName);
        this.icoBgImage.color = bgColor;
        this.instructionsText.text = instructions;

        this.progressText.text = progress;
        this.progressText.color = color;

        this.newAch.SetActive(isNewAch);
    }

}
