using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.RoadRules.Api;

namespace WelbeVel.RoadRules.Impl
{
    /// <summary>
    /// Receives the results of the road-rule checks by rule id. A failed check of a known rule is
    /// raised as that rule's violation (message and fine) through the ViolationManager.
    /// </summary>
    public class RoadRuleMediator : MonoBehaviour
    {
        [Serializable]
        public class Rule
        {
            public string Id;
            public ViolationManager.ViolationType Violation;
        }

        private static RoadRuleMediator _instance;

        public List<Rule> Rules = new List<Rule>
        {
            new Rule { Id = "roadruletrafficlights", Violation = ViolationManager.ViolationType.RedLight }
        };

        /// <summary>
        /// Found on first use, so a checker that wakes before the mediator still gets it.
        /// </summary>
        public static RoadRuleMediator Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RoadRuleMediator>();
                }
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        public void OnResponse(TaskResult result, string ruleId)
        {
            Debug.Log("Road rule " + ruleId + " : " + result);
            if (result != TaskResult.Failed)
            {
                return;
            }
            Rule rule = Rules.Find(r => r.Id == ruleId);
            if (rule != null && ViolationManager.instance != null)
            {
                ViolationManager.instance.RaiseEvent(rule.Violation);
            }
        }
    }
}
