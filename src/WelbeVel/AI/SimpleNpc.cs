/*
 * Moves an NPC toward its target position on each physics step, stopping for obstacles ahead and
 * easing its speed along brakeCurve. Each FixedUpdate casts rays from one unit up, sets curSpeed,
 * and moves and turns toward the target. It then works out, from the heading error, the slower
 * speed that the next step eases toward.
 */
using UnityEngine;

namespace WelbeVel.AI {
    public class SimpleNPC : BaseNPC {

        public LayerMask RayCastLayers;
        private Quaternion targetRotation;
        public float MoveSpeed;
        public AnimationCurve brakeCurve;
        float moveStart;

        float curSpeed;
        float slowDownSpeed;
        float slowDownDifference;
        float slowDownStart;
        float rotateSpeed = 2f;
        float accelerationRate = 1.5f;

        void Start() {
            curSpeed = MoveSpeed;
            moveStart = Time.time;
        }

        void FixedUpdate() {

            // An obstacle within 16 units ahead on RayCastLayers sets speed to zero for this step;
            // the 7-unit side rays at ±25 degrees only log.
            bool isBlocked = Physics.Raycast(transform.position + new Vector3(0, 1), transform.forward, 16, RayCastLayers);
            if (isBlocked) {
                Debug.Log("Something is in front of me!");
                curSpeed = 0f;
            }
            if (Physics.Raycast(transform.position + new Vector3(0, 1), Quaternion.AngleAxis(25, transform.up) * transform.forward, 7, RayCastLayers)) {
                Debug.Log("Something is right of me!");
            }
            if (Physics.Raycast(transform.position + new Vector3(0, 1), Quaternion.AngleAxis(-25, transform.up) * transform.forward, 7, RayCastLayers)) {
                Debug.Log("Something is left of me!");
            }
            // While blocked the zero speed stands for this tick.
            if (!isBlocked && _canMove && curSpeed < MoveSpeed) {
                // Ramp time is counted from Start and clamped to 0..1 over accelerationRate (1.5
                // s), so after 1.5 s the curve is read at its end.
                float time = Mathf.Clamp01((Time.time - moveStart) / accelerationRate);
                curSpeed = Mathf.Clamp(MoveSpeed * brakeCurve.Evaluate(time), 0, MoveSpeed);
            } else if (!isBlocked && slowDownSpeed != curSpeed) {
                float time = Mathf.Clamp01((Time.time - moveStart) / accelerationRate);
                // Eases from MoveSpeed by the stored difference, scaled by the same curve value.
                curSpeed = Mathf.Clamp(MoveSpeed + slowDownDifference * brakeCurve.Evaluate(time), 0, MoveSpeed);
            }

            Move(_targetPosition);

            var angle = Vector3.Angle(_targetPosition - transform.position, transform.forward);

            // Every 25 degrees between the target and the facing cuts half of MoveSpeed: 25
            // degrees gives 50% speed, and 50 degrees or more gives 0.
            var slowingFactor = angle / 25 * 0.5f;

            slowDownSpeed = Mathf.Clamp(MoveSpeed - slowingFactor * MoveSpeed, 0, MoveSpeed);
            slowDownDifference = slowDownSpeed - curSpeed;
            slowDownStart = Time.time;
        }

        protected override void Move(Vector3 targetPosition) {

            // The NPC stops within 3 units of the target (squared distance 9).
            if ((transform.position - targetPosition).sqrMagnitude < 9) {
                return;
            }
            
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, curSpeed * Time.deltaTime);
            if (transform.position != targetPosition) {
                targetRotation = Quaternion.LookRotation(targetPosition - transform.position);
                float t = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, t);
            }
        }
    }
}
