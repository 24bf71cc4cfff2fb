/*
 * MissionHubTest's context-menu Test wires its button to MissionHubTwo.Clicked and pushes a name
 * and a number into the hub, and OnDestroy removes that listener. MissionHubTwo is a serializable
 * plain class, not a component, holding a label, a title, a number and a list of MissionCard
 * entries with no duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Persistence;
using System.Linq;

namespace WelbeVel.Missions.UI {
    public class MissionHubTest : MonoBehaviour {

        public Button Button;

        public MissionHubTwo Hub;

        public string DatabaseName;
        public int DatabaseNumber;

        public CampaignCategory[] Categories;

        public Image Bar;

        [ContextMenu("Test")]
        public void Test() {
            // Runs from the component's context menu in the editor; the listener it adds is
            // removed in OnDestroy.
            Button.onClick.AddListener(OnClicked);
            Hub.UpdateTitle(DatabaseName);
            Hub.UpdateNumber(DatabaseNumber);

            CampaignCategory c = Categories[0];
        }

        void UpdateAllProgress() {


        }



        private void OnClicked() {
            Hub.Clicked();
        }

        void OnDestroy() {
            Button.onClick.RemoveListener(OnClicked);
        }

        void Hub_OnClicked() {
            Debug.Log("On Clicked");
        }
    }

    [Serializable]
    public class MissionHubTwo {

        [SerializeField]
        private Text _nameLabel;

        private string _name;
        private int _number;
        private List<MissionCard> missions = new List<MissionCard>();

        public event Action<MissionCard> OnClicked;

        public void OnEnable() {
        }

        /// <summary>
        /// Adds each card once, skipping any already listed; a null array throws.
        /// </summary>
        public void Instantiation(MissionCard[] list) {
            foreach (MissionCard card in list) {
                AddMission(card);
            }
        }

        private void AddMission(MissionCard card) {
            if (!missions.Contains(card)) {
                missions.Add(card);
            }
        }

        /// <summary>
        /// Copies the delegate to a local before the null check so the check and the call use the
        /// same handler list, then raises the event with null instead of a card.
        /// </summary>
        public void Clicked() {
            var action = OnClicked;
            if (action != null) {
                action(null);
            }
        }

        public void UpdateTitle(string title) {
            _name = title;
            _nameLabel.text = _name;
        }

        /// <summary>
        /// Only stores the number; unlike UpdateTitle, it does not write to the label.
        /// </summary>
        public void UpdateNumber(int number) {
            _number = number;
        }
    }
}
