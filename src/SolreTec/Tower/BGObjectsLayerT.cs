/*
 * Spawns decorative background objects from a set of pools as the shared "BGHeight" model value
 * rises, and places each one on a random enabled edge of TargetParent with random drift, spin,
 * distance factor and optional scale. ResetPool must run before spawning does anything. It caches
 * the RectTransform, computes MaxDistance, rebuilds the side list, resets every pool and arms
 * canSpawn. CheckForSpawn compares the height with a moving threshold and calls Spawn, which takes
 * an item through GetItem and places it with GetSpawnPos. Each item keeps a reference to this
 * layer and reads TargetParent and MaxDistance to decide when it has left the area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using org.ElvoMex.Core;
using Random = UnityEngine.Random;

namespace SolreTec.Tower
{
    public class BGObjectsLayerT : Binder
    {
        /// <summary>
        /// Per-object ranges that Spawn samples with Random.Range; the distance range also sets the
        /// scale when ModifyScale is on.
        /// </summary>
        [Serializable]
        public struct RandomData
        {
            public float RotationSpeedMin, RotationSpeedMax;

            [Space(5)]
            public Vector2 SelfSpeedMin;

            public Vector2 SelfSpeedMax;

            [Space(5)]
            public float DistanceMin, DistanceMax;

            [Space(5)]
            public bool ModifyScale;
        }

        [Serializable]
        public struct SpawnSide
        {
            public bool Top, Right, Left, Bottom;
        }

        public RectTransform TargetParent;

        [Space(5)]
        public BGScrollObjectPoolT[] Pools;

        public SpawnSide SpawnSides;

        [Space(5)]
        public float StartSpawnHeight;

        public float StopSpawnHeight;

        [Space(5)]
        public float ObjectDistanceY;

        /// <summary>
        /// Half-width of the random jitter added to the first threshold and to every later gap;
        /// with 100, a gap of ObjectDistanceY 300 becomes anywhere from 200 to 400.
        /// </summary>
        public float ObjectYDistanceRandom = 100;

        [Space(5)]
        public RandomData Rand;

        private RectTransform rt;

        private bool canSpawn;

        /// <summary>
        /// Height that BGHeight must reach for the next spawn; it moves forward after each spawn.
        /// </summary>
        private float nextSpawnHeight;

        /// <summary>
        /// Codes of the enabled sides, rebuilt by ResetPool: 0 left, 1 top, 2 right, 3 bottom,
        /// matching the cases in GetSpawnPos.
        /// </summary>
        private List<byte> sides = new List<byte>(4);

        /// <summary>
        /// Distance from TargetParent past which a spawned object deactivates itself; set by
        /// ResetPool and read by each object.
        /// </summary>
        [HideInInspector]
        public float MaxDistance;

        
        protected override void BindOnStart()
        {
            // ResetPool is bound to RestartGame; until it runs, canSpawn stays false and rt is
            // unset, so CheckForSpawn returns early.
            AutoBind("RestartGame", ResetPool);
            AddLoop(CheckForSpawn, 0.2f, -1);
        }

        public void ResetPool()
        {
            // rt must be cached before GetMaxDistanceForObjects, which reads it.
            rt = GetComponent<RectTransform>();
            MaxDistance = GetMaxDistanceForObjects();
            nextSpawnHeight = StartSpawnHeight + Random.Range(-ObjectYDistanceRandom, ObjectYDistanceRandom);
            sides.Clear();
            if (SpawnSides.Left)
                sides.Add(0);
            if(SpawnSides.Top)
                sides.Add(1);
            if(SpawnSides.Right)
                sides.Add(2);
            if(SpawnSides.Bottom)
                sides.Add(3);
            foreach (BGScrollObjectPoolT pool in Pools)
            {
                pool.ResetPool();
            }

            canSpawn = true;
        }

        public void CheckForSpawn()
        {
            // Reaching StopSpawnHeight disarms spawning until the next ResetPool, even if BGHeight
            // later drops.
            if (Model.GetFloat("BGHeight") >= StopSpawnHeight)
                canSpawn = false;
            if (!canSpawn)
                return;
            
            // At most one spawn per call, so if the height jumps past several gaps the threshold
            // catches up one step per call. Example: StartSpawnHeight 500, ObjectDistanceY 300 and
            // jitter 100 give a first spawn somewhere in 400..600, and each later one 200..400
            // higher.
            if (Model.GetFloat("BGHeight") >= nextSpawnHeight)
            {
                Spawn();
                nextSpawnHeight += ObjectDistanceY + Random.Range(-ObjectYDistanceRandom, ObjectYDistanceRandom);
            }
        }

        public BGScrollObjectT GetItem()
        {
            // Pools are picked uniformly; Layer is set so the item can later read TargetParent and
            // MaxDistance.
            BGScrollObjectT item = Pools[Random.Range(0, Pools.Length)].GetItem();
            item.Layer = this;
            return item;
        }

        public void Spawn()
        {
            BGScrollObjectT item = GetItem();

            item.transform.localPosition = GetSpawnPos();

            float rot = Random.Range(Rand.RotationSpeedMin, Rand.RotationSpeedMax);
            float dist = Random.Range(Rand.DistanceMin, Rand.DistanceMax);

            // The magnitude is taken first and then made negative for items placed at positive
            // local x, so horizontal drift always points toward x = 0; vertical speed keeps its
            // sampled sign.
            float horizontalSpeed = Mathf.Abs(Random.Range(Rand.SelfSpeedMin.x, Rand.SelfSpeedMax.x));
            if (item.transform.localPosition.x > 0)
                horizontalSpeed *= -1;
            Vector2 selfSpeed = new Vector2(horizontalSpeed, Random.Range(Rand.SelfSpeedMin.y, Rand.SelfSpeedMax.y));
            
            item.SelfSpeed = selfSpeed;
            item.RotationSpeed = rot;
            // DistanceMultiplier scales the item's per-frame movement in BGScrollObjectT, so a
            // larger dist means faster motion.
            item.DistanceMultiplier = dist;

            if (Rand.ModifyScale)
            {
                // Scale grows with distance, from 0.5 at dist 0 to 1 at DistanceMax; for example,
                // DistanceMax 2 and dist 1 give 0.75. Lerp clamps the ratio to 0..1.
                float scale = Mathf.Lerp(.5f, 1f, dist / Rand.DistanceMax);
                item.SetScale(scale);
            }
        }

        Vector3 GetSpawnPos()
        {
            // GetLocalCorners fills bottom-left, top-left, top-right and bottom-right, in
            // TargetParent's local space.
            Vector3[] corners = new Vector3[4];
            TargetParent.GetLocalCorners(corners);
            Vector3 vec;
            byte side = sides[Random.Range(0, sides.Count)];
            switch (side)
            {
                // Left side: runs from corner 0's x, with y taken from TargetParent.position.y, up
                // to the top-left corner.
                case 0:
                {
                    float randX = Random.Range(0f, 1f);
                    vec = Vector3.Lerp(new Vector3(corners[0].x, TargetParent.position.y), corners[1], randX);
                }
                    break;
                case 1:
                {
                    float randX = Random.Range(0f, 1f);
                    vec = Vector3.Lerp(corners[1], corners[2], randX);
                }
                    break;
                case 2:
                {
                    float randX = Random.Range(0f, 1f);
                    // Right side: runs from the top-right corner down to corner 3's x at
                    // TargetParent.position.y.
                    vec = Vector3.Lerp(corners[2], new Vector3(corners[3].x, TargetParent.position.y), randX);
                }
                    break;
                case 3:
                {
                    float randX = Random.Range(0f, 1f);
                    // Bottom edge, from right to left.
                    vec = Vector3.Lerp(corners[3], corners[0], randX);
                }
                    break;
                // Reached only for codes outside 0..3, which ResetPool never adds; falls back to
                // the top edge.
                default:
                {
                    float randX = Random.Range(0f, 1f);
                    vec = Vector3.Lerp(corners[1], corners[2], randX);
                    break;                
                }
            }
            return vec;
        }

        float GetMaxDistanceForObjects()
        {
            Vector3[] corners = new Vector3[4];
            // Index 0 of GetWorldCorners is the layer's bottom-left corner, so MaxDistance is the
            // world distance from TargetParent to that corner.
            rt.GetWorldCorners(corners);
            float maxDist = Vector3.Distance(TargetParent.position, corners[0]);
            return maxDist;
        }
    }
}
