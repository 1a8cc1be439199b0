/*
 * Slides a skill info panel up into view and back down, driven by a four-phase state machine that
 * Update advances each frame. Initialize must run first: it records the panel's rest position,
 * starts the panel hidden half its height lower, and copies the labels' current texts into the
 * public text fields. Callers set those fields and call InWindow to show them and slide in, then
 * OutWindow to slide back; the is* methods expose the phase.
 */
using System;
using UnityEngine;

namespace GameBattle {
    [Serializable]
    public class SkillWindow {
        [SerializeField] UILabel title;
        [SerializeField] UILabel unitName;
        [SerializeField] UILabel skillName;
        [SerializeField] UILabel skillInfo;
        [SerializeField] UIButton cancel;

        GameObject cancelObject;

        public UIPanel panel;
        public string titleText;
        public string unitText;
        public string skillText;
        public string skillInfoText;

        Vector3 from;   
        Vector3 to;
        float lerpT;
        float lerpTime;
        float lerpTimeInv;
        WindowPhase phase;

        protected enum WindowPhase { In, InEnd, Out, OutEnd }

        public void Initialize(float height, float lerpTime ) {
            this.to = panel.cachedTransform.localPosition;
            // With a height of 200, the hidden spot sits 100 units below the rest position.
            this.from = to - Vector3.up * height * 0.5f;
            panel.cachedTransform.localPosition = from;
            this.lerpT = 0.0f;
            this.phase = WindowPhase.OutEnd;
            panel.cachedGameObject.SetActive(false);
            // Clamped to at least 0.1 seconds, so lerpTimeInv stays finite.
            this.lerpTime = Mathf.Max(0.1f, lerpTime);
            this.lerpTimeInv = 1.0f / this.lerpTime;
            this.titleText = title.text;
            this.unitText = unitName.text;
            this.skillText = skillName.text;
            this.skillInfoText = skillInfo.text;
            cancelObject = cancel.gameObject;
        }

        public void Update() {
            switch(phase) {
            case WindowPhase.In:
                // lerpT is capped at lerpTime, so the equality check below is reached exactly and
                // the phase ends.
                lerpT = Mathf.Min(lerpT+Time.deltaTime, lerpTime);
                panel.cachedTransform.localPosition = from +  (to-from) * GameUtility.EaseOutCubic( lerpT * lerpTimeInv );
                panel.cachedGameObject.SetActive(true);
                if( lerpT == lerpTime ) {
                    phase = WindowPhase.InEnd;   
                }
                break;
            case WindowPhase.InEnd:
                panel.cachedTransform.localPosition = to;
                panel.cachedGameObject.SetActive(true);
                break;
            case WindowPhase.Out:
                // Counts down from the current lerpT, so an Out started mid-slide reverses from
                // where the panel is.
                lerpT = Mathf.Max( lerpT-Time.deltaTime, 0.0f );
                panel.cachedTransform.localPosition = from + (to-from) * GameUtility.EaseInCubic( lerpT * lerpTimeInv );
                panel.cachedGameObject.SetActive(true);
                if( lerpT == 0.0f ) {
                    phase = WindowPhase.OutEnd; 
                }
                break;
            case WindowPhase.OutEnd:
                panel.cachedTransform.localPosition = from;
                panel.cachedGameObject.SetActive(false);
                break;
            }
        }

        public void SetCancelActive(bool active) {
            cancelObject.SetActive(active);
        }

        public bool isIn() { return phase == WindowPhase.In; }
        public bool isInEnd() { return phase == WindowPhase.InEnd; }
        public bool isOut() { return phase == WindowPhase.Out; }
        public bool isOutEnd() { return phase == WindowPhase.OutEnd; }

        public bool InWindow() {
            // Refuses unless the panel is fully hidden, so a window that is showing or still
            // sliding out is not restarted and its labels are not changed.
            if( phase != WindowPhase.OutEnd ) {
                return false;
            }

            title.text = titleText;
            unitName.text = unitText; 
            skillName.text = skillText;
            skillInfo.text = skillInfoText;
            phase = WindowPhase.In;
            return true;
        }

        public void OutWindow() {
            // Ignored once the panel is already leaving or hidden.
            if( phase == WindowPhase.Out || phase == WindowPhase.OutEnd ) return;
            phase = WindowPhase.Out;
        }

    }
}
