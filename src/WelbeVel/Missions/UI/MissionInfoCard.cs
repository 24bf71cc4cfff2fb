/*
 * Shows one campaign mission as a selectable card. SetCard copies the mission's data and category
 * sprites, and UpdateCard writes the title, description, first reward amount and lock state to the
 * UI. Turning the toggle on or off raises ToggleLocations with the two trimmed halves of the
 * description, and pressing the button raises OnClicked with the mission data. The toggle listener
 * is added once in Awake, while the button listener is added in OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Persistence;

namespace WelbeVel.Missions.UI {
    public class MissionInfoCard : MonoBehaviour {

        public event Action<CampaignMissionData> OnClicked;
        public event Action<string, string> ToggleLocations;

        int ID;
        [SerializeField]
        public Text Title;
        [SerializeField]
        public Text Description;
        [SerializeField]
        public Text Distance;
        [SerializeField]
        public Text Reward;
        [SerializeField]
        public Image inactiveLogo;
        [SerializeField]
        public Image activeLogo;
        [SerializeField]
        public Image Lock;
        [SerializeField]
        public Button button;

        public bool IsCompleted;
        public Toggle toggle;

        private Sprite activeSprite;
        private Sprite inactiveSprite;

        public CampaignMissionData _missionData;
        private MissionInfo missionInfo;

        /// <summary>
        /// Set by SetLockedState; it takes effect only when UpdateCard next runs.
        /// </summary>
        private bool _isLocked;

        private void Awake() {
            toggle.onValueChanged.AddListener(WhenActive);
        }

        /// <summary>
        /// Refreshes only after SetCard has supplied missionInfo, which also applies lock changes
        /// made while the card was hidden.
        /// </summary>
        void OnEnable() {
            if (missionInfo != null) {
                UpdateCard();
            }
            button.onClick.AddListener(RegisterButton);
        }

        /// <summary>
        /// The factory must return sprite info for the mission's category; the lock flag is stored
        /// before UpdateCard so the first draw already shows it.
        /// </summary>
        public void SetCard(CampaignMissionData missionData, CategorySpriteFactory factory, bool isLocked) {

            missionInfo = missionData.MissionInfo;
            IsCompleted = missionData.IsCompleted;
            _missionData = missionData;
            CategorySpriteFactory.SpriteInfo spriteInfo = factory.GetSpriteInfo(missionInfo.MissionCategory);

            inactiveSprite = spriteInfo.InactiveSprite;
            activeSprite = spriteInfo.ActiveSprite;

            SetLockedState(isLocked);
            UpdateCard();
        }

        /// <summary>
        /// Stores the flag only; the lock icon and interactable states change on the next
        /// UpdateCard.
        /// </summary>
        public void SetLockedState(bool isLocked) {
            _isLocked = isLocked;
        }

        /// <summary>
        /// Fires when the toggle turns on and when it turns off. For example, "Port 7 &gt; Old Town
        /// 3" sends "Port 7" and "Old Town 3". A description without '&gt;' throws on the index.
        /// </summary>
        private void WhenActive(bool value) {
            string[] locParts = missionInfo.Description.Split('>');

            string locOne  = locParts[0];
            string locTwo = locParts[1];
            int IDOne = 0; int IDTwo = 0;
            locOne = locOne.TrimEnd(' ');
            locTwo = locTwo.TrimStart(' ');

            if (ToggleLocations != null) {
                ToggleLocations(locOne, locTwo);
            }
        }

        private void UpdateCard() {
            Title.text = missionInfo.Name;
            Description.text = missionInfo.Description;
            // Rewards must hold at least one entry; only the first is shown.
            MissionReward reward = missionInfo.Rewards[0];
            Reward.text = reward.Amount.ToString();
            inactiveLogo.sprite = inactiveSprite;
            activeLogo.sprite = activeSprite;
            if (_isLocked) {
                Lock.enabled = true;
                toggle.interactable = false;
                button.interactable = false;
            }

            if (!_isLocked) {
                Lock.enabled = false;
                toggle.interactable = true;
                button.interactable = true;
            }
        }

        public void RegisterButton() {
            if (OnClicked != null) {
                OnClicked(_missionData);
            }
        }

        public void OnDisable() {
            button.onClick.RemoveListener(RegisterButton);
        }
    }
}
