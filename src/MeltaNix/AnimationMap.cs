namespace MeltaNix
{
    using System.Collections.Generic;
    using FendaRel;
    using UnityEngine;

    /// <summary>
    /// The clips of one GlobalState slot, indexed by anim id. The loader's instance reads them from
    /// a map file; a controller's instance shares the loader's list and loads the slot on first use.
    /// </summary>
    public class AnimationMap
    {
        private int globalStateIdx;
        private List<AnimationData> data;

        public AnimationMap(int gState)
        {
            globalStateIdx = gState;
        }

        public AnimationMap(GlobalState gState, AnimationController owner)
        {
            Reset(gState, owner);
        }

        public List<AnimationData> animData
        {
            get
            {
                if (data == null)
                {
                    AnimationLoader loader = SingletonMono<GameController>.instance.animLoader;
                    if (loader.animMap[globalStateIdx] == null)
                    {
                        loader.LoadAnimation(globalStateIdx);
                    }
                    data = loader.animMap[globalStateIdx].data;
                }
                return data;
            }
        }

        public float GetClipTime(int animID)
        {
            return animData[animID].clip.length;
        }

        /// <summary>
        /// Each clip is the art asset "Animation/Zombie/name", named and timed from its row.
        /// </summary>
        public void LoadAllAnimationInFile(string file)
        {
            GConfigDataTable<AnimationData> table = new GConfigDataTable<AnimationData>("AnimationMap");
            table.LoadFromAssetPath(file);
            foreach (AnimationData anim in table.records)
            {
                anim.clip = Resources.Load("Animation/Zombie/" + anim.name, typeof(AnimationClip)) as AnimationClip;
                anim.clip.name = anim.name;
                anim.clip.length = anim.length;
            }
            data = table.records;
        }

        public void Reset(GlobalState gState, AnimationController owner)
        {
            globalStateIdx = (int) gState;
            data = null;
        }

        public void UnLoad()
        {
            data = null;
        }
    }
}
