/*
 * Reads step records from the ConfigStepDistance table by a packed id and turns them into speeds.
 */
using UnityEngine;

using FendaRel;

namespace MeltaNix
{
    public class StepDistanceConfig : GConfigDataTable<ZombieSpawnRecord>
    {
        public StepDistanceConfig()
            : base("ConfigStepDistance")
        {
        }

        public float GetSpeed(int zombieType, AnimationKind animType, SpeedKind speedType)
        {
            ZombieSpawnRecord step = GetStepDistancebyTypes(zombieType, animType, speedType);

            // Speed is the record's distance divided by its time.
            return step.distance/step.time;
        }

        public ZombieSpawnRecord GetStepDistance(int id)
        {
            return FindRecordByIndex("id", id);
        }

        public ZombieSpawnRecord GetStepDistancebyTypes(int zombieType, AnimationKind animType, SpeedKind speedType)
        {
            // Zombie type, animation kind and speed kind fill the hundreds, tens and units: 3, 2,
            // 1 give 321, so each kind must stay below 10 for ids to be distinct.
            int id = (zombieType*100) + (int)animType*10 + (int)speedType;
            return GetStepDistance(id);
        }

        protected override void OnDataLoaded()
        {
            // GetStepDistance searches this id index, built once data is loaded.
            RebuildIndexField<int>("id");
        }
    }
}
