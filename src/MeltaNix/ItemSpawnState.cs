/*
 * Holds the mutable state of one item spin. It starts inactive, free, not video, in phase None, at
 * speed 0 with no items and an empty gift list. curItemID starts at 1, targetItemID at -1, and
 * both timing fields at 0.
 */
namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ItemSpawnState
    {
        public bool isActive;
        public bool isFree;
        public bool isVideo;
        public int nOfItems;
        public float maxSpeed;
        public float curSpeed;
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned. giftItems,
        /// by contrast, starts as an empty list.
        /// </summary>
        public List<SpawnItemConfig> configItems;
        public List<GiftItem2> giftItems;
        public SpinPhase curstate;
        public int curItemID;
        public int targetItemID;
        public int loopCount;
        public float curStartTime;
        public float curEndTime;
        public ItemSpawnState()
        {
            this.isActive = false;
            this.nOfItems = 0;
            this.maxSpeed = 0f;
            this.curSpeed = 0f;
            this.curItemID = 1;
            this.targetItemID = -1;
            this.loopCount = 0;
            this.isFree = true;
            this.isVideo = false;
            this.curStartTime = 0f;
            this.curEndTime = 0f;
            this.curstate = SpinPhase.None;
            this.giftItems = new List<GiftItem2>();
        }
    }
}
