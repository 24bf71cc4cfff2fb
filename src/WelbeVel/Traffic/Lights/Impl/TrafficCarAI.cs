using UnityEngine;
using WelbeVel.AI.Api;

namespace WelbeVel.Traffic.Lights.Impl
{
    /// <summary>
    /// An AI car's reaction to the light it has driven into: red holds its controller, green lets it
    /// drive on.
    /// </summary>
    public class TrafficCarAI : TrafficAIBase
    {
        protected override void Stop()
        {
            base.Stop();
            GetComponent<BaseCarController>().SetCanMove(false);
        }

        protected override void Move()
        {
            base.Move();
            GetComponent<BaseCarController>().SetCanMove(true);
        }
    }
}
