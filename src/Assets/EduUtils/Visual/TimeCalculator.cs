using UnityEngine;

namespace EduUtils.Visual
{
    // The time of a move at a steady speed: `time` for every `distance` travelled.
    public class TimeCalculator
    {
        float distance;
        float time;

        public TimeCalculator(float distance, float time = 1)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * time;
        }
    }
}
