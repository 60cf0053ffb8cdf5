/*
 * Shows one inbox message in a detail popup and lets the player claim the rewards attached to it.
 * OpenContent fills the title, body and reward badges from a RewardItem and keeps that item in
 * ItemContent. The claim button sends the item's id to LLparseMessageManager, whose
 * GetRewardSuccess event leads back into GetRewardSuccess; the handler is subscribed in Open and
 * removed in CloseUIPopup. GetRewardSuccess marks the item claimed, redraws it without its claim
 * controls, and starts the ShowGift coroutine, which credits each reward through GetRewardInfo
 * while a tweened dialog shows for 0.8 seconds. Open has to run before OpenContent, because Open
 * looks up MessageController and OpenContent toggles that object's parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class MessageUIContent : BaseUI
    {
        
        public GameObject conentReturn;
        public GameObject getContentButton;
        public Text MessageTitle;
        public Text MessageContent;
        public Text MessageReward;
        public Text MessageController;
        /// <summary>
        /// The message currently shown. Only OpenContent sets it, and every claim and reward step
        /// reads it, so those steps need OpenContent to have run first.
        /// </summary>
        private RewardItem ItemContent;
        public GameObject rewardIconObj;
        /// <summary>
        /// Reward badges indexed by GetStringReward. Its switch reaches indexes 0 to 6, so the
        /// array needs at least seven entries.
        /// </summary>
        public GameObject[] ShowRewardIcon;

        public GameObject RewardDialog;
        /// <summary>
        /// Entries of the claim dialog. GetStringReward reaches indexes 0 to 5, and key 2001 has no
        /// entry here.
        /// </summary>
        public GameObject[] GetRewardDialog;
        // Use this for initialization
        void Start()
        {
            UIEventListener.Get(conentReturn).onClick = this.CloseUIPopup;
            UIEventListener.Get(getContentButton).onClick = this.getContentUIPopup;
        }

        public override void Open(bool isClosePreScreen = false)
        {
            base.Open(isClosePreScreen);
            
            // Looked up here rather than in Start, so it is already set when MessageUIItem calls
            // OpenContent straight after Open.
            MessageController = this.getContentButton.GetComponentInChildren<Text>();
             
            RewardDialog.SetActive(false);
            LLparseMessageManager.GetRewardFail += GetRewardFail;
            LLparseMessageManager.GetRewardSuccess += GetRewardSuccess;
        }


        private void CloseUIPopup(GameObject obj = null)
        {
            
            LLparseMessageManager.GetRewardFail -= GetRewardFail;
            LLparseMessageManager.GetRewardSuccess -= GetRewardSuccess;
            CloseAndNoOpenPreWind();
        }

        private void getContentUIPopup(GameObject obj = null)
        {
            // Asks the manager to claim this id, and success normally arrives later through the
            // GetRewardSuccess event. For the one id compared below, the success path runs at once
            // instead of waiting for that event.
            LLparseMessageManager.Instance.UpdateMessage(ItemContent.id);
            if (ItemContent.id.Equals("10086"))
            {
                GetRewardSuccess();
            }
        }
        private void GetRewardSuccess()
        {
            // Claims only an unclaimed item. Setting award to "0" before OpenContent makes
            // OpenContent take its other branch, which hides the reward icon, the reward text and
            // the claim button, so a second success for the same item does nothing.
            if (ItemContent.award.Equals("1"))
            {
                RewardDialog.SetActive(true);
                UITweenPosition tween = RewardDialog.GetComponent<UIScreenPosition>().tween;
                tween.ResetToBeginning();
                tween.PlayForward();
                ItemContent.award = "0";
                OpenContent(ItemContent);
            
                // Both coroutines start in the same frame. The dialog hides after 0.8 seconds
                // while ShowGift may still be in its one-second wait before the 2001 grant.
                StartCoroutine(ShowGift());
                StartCoroutine(HideReward());
            }
        }

        IEnumerator HideReward()
        {
            yield return new WaitForSeconds(0.8f);
            RewardDialog.SetActive(false);
        }

        private void GetRewardFail()
        {
            
        }

        public void ShowDiglog()
        {
            Dictionary<string, string> Dic = ItemContent.awardContent;
            foreach (var key in Dic)
            {
            }
        }

        /// <summary>
        /// Credits every reward of the current message. When key 2001 is present, all other keys
        /// are credited first with a yield between each, then after a one-second wait 2001 is
        /// credited last. For example, {1003:"50", 2001:"1"} adds 50 coins, waits, then opens the
        /// free reward screen. Without 2001, the keys are credited in dictionary order.
        /// </summary>
        IEnumerator ShowGift()
        {
            var rewardDic = ItemContent.awardContent;
            if (rewardDic.ContainsKey("2001"))
            {
                foreach (var keyValue in rewardDic)
                {
                    if (!keyValue.Key.Equals("2001"))
                    {

                        GetRewardInfo(keyValue.Key, keyValue.Value);
                        yield return new WaitForSeconds(0f);
                    }
                }
                yield return new WaitForSeconds(1f);

                GetRewardInfo("2001", rewardDic["2001"]);
            }
            else
            {
                foreach (var keyValue in rewardDic)
                {
                    if (!keyValue.Key.Equals("2001"))
                    {
                        GetRewardInfo(keyValue.Key, keyValue.Value);
                        yield return new WaitForSeconds(0f);
                    }
                }
            }
        }
        public override void UpdateUI()
        {
        }

    

        

        /// <summary>
        /// Fills the popup for one message. Types "1" and "2" use localised templates with
        /// %tag_target% replaced by the sender's nick, and type "3" uses the item's own title and
        /// text; any other type leaves the previous texts in place. The item is then stored in
        /// ItemContent, and its award flag decides whether the reward icon, the reward text and the
        /// claim button's parent are visible.
        /// </summary>
        public void OpenContent(RewardItem _item)
        {
            if (_item.type.Equals("1"))
            {
                string tempContent = LocalisationManager.Instance.GetTextByKey("gui.text.new.friendMessageContent");
                tempContent = tempContent.Replace("%tag_target%", _item.content.nick);
                MessageContent.text = tempContent;
                MessageTitle.text = LocalisationManager.Instance.GetTextByKey("gui.text.new.friendMessageTitle");
            }
            else if (_item.type.Equals("2"))
            {
                MessageTitle.text = LocalisationManager.Instance.GetTextByKey("gui.text.new.friendInviteTitle");
                string tess = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.FriendsTitle");
                tess = tess.Replace("%tag_target%", _item.content.nick);
                MessageContent.text = tess;
            }
            else if (_item.type.Equals("3"))
            {
                MessageTitle.text = _item.title;
                MessageContent.text = _item.contentText;
            }
            ItemContent = _item;

            if (!_item.award.Equals("1"))
            {
                rewardIconObj.gameObject.SetActive(false);
                MessageReward.gameObject.SetActive(false);
                MessageController.transform.parent.gameObject.SetActive(false);

                // Both branches refresh the badges, so an already claimed message still shows
                // which rewards it carried.
                ShowReward();
            }
            else
            {
                rewardIconObj.gameObject.SetActive(true);
                MessageReward.gameObject.SetActive(true);
                MessageController.transform.parent.gameObject.SetActive(true);
                ShowReward();
            }
        }

        /// <summary>
        /// Hides every badge and dialog entry first, so only the keys of the current message remain
        /// visible. GetStringReward then turns on the slots for each key in the award dictionary.
        /// </summary>
        public void ShowReward()
        {
            Dictionary<string, string> Dic = ItemContent.awardContent;
            string content = string.Empty;
            var num = 0;
            for (int i = 0; i < ShowRewardIcon.Length; i++)
            {
                ShowRewardIcon[i].SetActive(false);
            }
            for (int i = 0; i < GetRewardDialog.Length; i++)
            {
                GetRewardDialog[i].SetActive(false);
            }
            foreach (var key in Dic)
            {
                content += GetStringReward(key.Key, key.Value);
            }
            MessageReward.text = content;
        }
        /// <summary>
        /// Maps a reward key to its badge and dialog slot, shows both, and writes the amount into
        /// their child Text. Keys 1002, 1001 and 1003 use slots 0, 1 and 2 in that order; keys 3001
        /// to 3003 use badges 4 to 6 and dialog entries 3 to 5; key 2001 has only badge 3. Unknown
        /// keys show nothing.
        /// </summary>
        string GetStringReward(string _key, string _Num)
        {
            string rewardString = string.Empty;
            switch (_key)
            {
                case "1001":
                    ShowRewardIcon[1].SetActive(true);
                    ShowRewardIcon[1].GetComponentInChildren<Text>().text = _Num;

                    GetRewardDialog[1].gameObject.SetActive(true);
                    GetRewardDialog[1].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "1002":
                    ShowRewardIcon[0].SetActive(true);
                    ShowRewardIcon[0].GetComponentInChildren<Text>().text = _Num;
                    GetRewardDialog[0].gameObject.SetActive(true);
                    GetRewardDialog[0].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "1003":
                    ShowRewardIcon[2].SetActive(true);
                    ShowRewardIcon[2].GetComponentInChildren<Text>().text = _Num;

                    GetRewardDialog[2].gameObject.SetActive(true);
                    GetRewardDialog[2].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "2001":
                    ShowRewardIcon[3].SetActive(true);
                    ShowRewardIcon[3].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "3001":
                    ShowRewardIcon[4].SetActive(true);
                    ShowRewardIcon[4].GetComponentInChildren<Text>().text = _Num;

                    GetRewardDialog[3].gameObject.SetActive(true);
                    GetRewardDialog[3].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "3002":
                    ShowRewardIcon[5].SetActive(true);
                    ShowRewardIcon[5].GetComponentInChildren<Text>().text = _Num;

                    GetRewardDialog[4].gameObject.SetActive(true);
                    GetRewardDialog[4].GetComponentInChildren<Text>().text = _Num;
                    break;
                case "3003":
                    ShowRewardIcon[6].SetActive(true);
                    ShowRewardIcon[6].GetComponentInChildren<Text>().text = _Num;

                    GetRewardDialog[5].gameObject.SetActive(true);
                    GetRewardDialog[5].GetComponentInChildren<Text>().text = _Num;
                    break;
                default:
                    break;
            }


            return rewardString;
        }
    /// <summary>
    /// Applies one reward to the player's stores. The amount is parsed as an int; null or empty
    /// text, or text that int.Parse rejects, leaves it at 0 after logging, so "abc" for key 1003
    /// adds no coins while "50" adds 50. Key 2001 ignores the amount and opens a single
    /// Heroes_RamBo reward screen over the current screen.
    /// </summary>
    public void GetRewardInfo(string _key, string _Num)
    {
        int _num = 0;
        if (!string.IsNullOrEmpty(_Num))
        {
            try
            {
                _num = int.Parse(_Num);

            }
            catch (Exception e)
            {
                Debug.LogError("-------------" + e);
            }
        }
       
        switch (_key)
        {
            case "1001":
                Profile.Instance.Gems += _num;
                break;
            case "1002":
                SingletonMonoBehaviour<EnergyManager>.Instance.AddEnergyAmount(_num);
                break;
            case "1003":
                Profile.Instance.Coins += _num;
                break;
            case "2001":
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Heroes_RamBo, 1, null);
                break;
            case "3001":
                // Each booster key raises AvailableCount on the booster that BoosterManager
                // returns, then fetches the same booster again and passes it to SaveBooster.
                SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Headstart).AvailableCount += _num;
                BoosterShopItem headstartItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Headstart);
                SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster(headstartItem);
                break;
            case "3002":
                SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.BonusMultiplier).AvailableCount += _num;
                BoosterShopItem bonusMultiplyItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.BonusMultiplier);
                SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster(bonusMultiplyItem);
                break;
            case "3003":
                SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.AmmoBonus).AvailableCount += _num;
                BoosterShopItem ammoBonusItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.AmmoBonus);
                SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster(ammoBonusItem);
                break;
            default:
                break;
        }
    }
}
