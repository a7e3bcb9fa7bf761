namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Offers the Facebook rewards. For the page like, OK sets isChecking while the player goes to
    /// the page, so the like is checked when the game resumes; for an invite, OK sends it, and
    /// each friend it reaches pays the invite reward.
    /// </summary>
    public class FreeGoldFacebookDialog : MonoBehaviour
    {
        public bool isChecking;

        public UILabel lbTitle;

        public UILabel lbText;

        public UILabel lbAmount;

        public UISprite iconMoney;

        public GameObject iconLikedFB;

        public GameObject iconInviteFB;

        private bool isLike;

        public void Show(bool isLike, bool isGoldReward, string title, string text, string amount)
        {
            this.isLike = isLike;
            lbTitle.text = title;
            lbText.text = text;
            lbAmount.text = amount;
            iconMoney.spriteName = isGoldReward ? "Icon_Gold0" : "Icon_Money0";
            gameObject.SetActive(true);
        }

        public void ShowIconLikedFB(bool show)
        {
            iconLikedFB.SetActive(show);
        }

        public void ShowIconInviteFB(bool show)
        {
            iconInviteFB.SetActive(show);
        }

        private void OnBtnOK()
        {
            gameObject.SetActive(false);
            if (isLike)
            {
                isChecking = true;
            }
            else
            {
                GameController.instance.facebookEventManager.InviteFriendsExc();
            }
        }

        private void OnBtnBack()
        {
            gameObject.SetActive(false);
        }
    }
}
