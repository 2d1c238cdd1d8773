/*
 * Spawns pooled background objects on the edges of its RectTransform as the scrolled height grows.
 * A loop every 0.2 seconds reads "BGHeight" from the model and spawns once each time the height
 * passes nextSpawnHeight, which then moves up by ObjectDistanceY plus random jitter. Reaching
 * StopSpawnHeight, or the EndFly event, ends spawning until the next StartFly. ResetPool, bound to
 * RestartGame, must run before spawning because it caches the RectTransform, the despawn radius
 * MaxDistance, the first threshold and the list of enabled edges. Each object gets its random
 * drift, spin and distance factor from Rand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SolreTec.Cappadocia
{
    public class BGObjectsLayer : org.ElvoMex.Core.Binder
    {
        /// <summary>
        /// One pool is picked uniformly per spawn, so the array must not be empty.
        /// </summary>
        public BGScrollObjectPool[] Pools;

        /// <summary>
        /// At least one side must be enabled, because GetSpawnPos indexes the side list at random.
        /// </summary>
        public SpawnSide SpawnSides;

        [Serializable]
        public struct SpawnSide
        {
            public bool Top;
            public bool Right;
            public bool Left;
            public bool Bottom;
        }

        [Space(5)] public float StartSpawnHeight;
        public float StopSpawnHeight;
        private RectTransform rt;

        public float ObjectYDistanceRandom = 100f;
        [Space(5)] public float ObjectDistanceY;

        [Serializable]
        public struct RandomData
        {
            public float RotationSpeedMin;
            public float RotationSpeedMax;

            [Space(5)] public Vector2 SelfSpeedMin;
            public Vector2 SelfSpeedMax;
            public bool SingleSideX;

            [Space(5)] public float DistanceMin;
            public float DistanceMax;

            [Space(5)] public bool ModifyScale;
        }

        [Space(5)] public RandomData Rand;

        private bool canSpawn;
        private bool checkForSpawn;
        private float nextSpawnHeight;

        /// <summary>
        /// Set in ResetPool; BGScrollObject deactivates itself once it is farther than this from
        /// the layer.
        /// </summary>
        [HideInInspector] public float MaxDistance;
        /// <summary>
        /// Side codes are 0 left, 1 top, 2 right and 3 bottom, matching the corner pairs in
        /// GetSpawnPos.
        /// </summary>
        private List<byte> sides = new List<byte>(4);

        protected override void BindOnStart()
        {
            AutoBind("RestartGame", ResetPool);
            AutoBind("StartFly", StartSpawning);
            AutoBind("EndFly", StopSpawning);

            // Only one spawn can happen per tick, so if the height jumps past several thresholds,
            // they are spawned on successive ticks.
            AddLoop(CheckForSpawn, 0.2f);
        }

        public void ResetPool()
        {
            rt = GetComponent<RectTransform>();
            MaxDistance = GetMaxDistanceForObjects();

            // With StartSpawnHeight 500 and jitter 100, the first threshold lies between 400 and
            // 600.
            nextSpawnHeight = StartSpawnHeight + UnityEngine.Random.Range(-ObjectYDistanceRandom, ObjectYDistanceRandom);
            sides.Clear();

            if (SpawnSides.Left) sides.Add(0);
            if (SpawnSides.Top) sides.Add(1);
            if (SpawnSides.Right) sides.Add(2);
            if (SpawnSides.Bottom) sides.Add(3);

            foreach (var pool in Pools)
            {
                pool.ResetPool();
            }
        }

        public void StartSpawning()
        {
            checkForSpawn = true;
            canSpawn = true;
        }

        public void CheckForSpawn()
        {
            if (!checkForSpawn) return;

            var height = Model.GetFloat("BGHeight");
            // This is checked before spawning, so nothing spawns at or above StopSpawnHeight.
            if (height >= StopSpawnHeight)
            {
                canSpawn = false;
                checkForSpawn = false;
            }

            if (!canSpawn) return;

            if (height >= nextSpawnHeight)
            {
                Spawn();
                // A threshold of 500, ObjectDistanceY 300 and jitter 100 put the next spawn
                // between 700 and 900.
                nextSpawnHeight += ObjectDistanceY + UnityEngine.Random.Range(-ObjectYDistanceRandom, ObjectYDistanceRandom);
            }
        }

        public void StopSpawning()
        {
            checkForSpawn = false;
            canSpawn = false;
        }

        public BGScrollObject GetItem()
        {
            var obj = Pools[Random.Range(0, Pools.Length)].GetItem();
            obj.Layer = this;

            return obj;
        }

        public void Spawn()
        {
            var item = GetItem();
            item.transform.localPosition = GetSpawnPos();

            var rotationSpeed = Random.Range(Rand.RotationSpeedMin, Rand.RotationSpeedMax);
            var distanceMultiplier = Random.Range(Rand.DistanceMin, Rand.DistanceMax);
            var selfSpeed = new Vector2(
                Mathf.Lerp(Rand.SelfSpeedMin.x, Rand.SelfSpeedMax.x, Random.Range(0f, 1f)),
                Mathf.Lerp(Rand.SelfSpeedMin.y, Rand.SelfSpeedMax.y, Random.Range(0f, 1f)));

            // Unless SingleSideX is set, the horizontal drift direction is flipped with even odds.
            if (Rand.SingleSideX == false)
            {
                if (Random.Range(0, 2) == 1)
                {
                    selfSpeed = new Vector2(-selfSpeed.x, selfSpeed.y);
                }
            }

            item.SelfSpeed = selfSpeed;
            item.RotationSpeed = rotationSpeed;
            item.DistanceMultiplier = distanceMultiplier;

            if (Rand.ModifyScale)
            {
                // Scale comes from the DistanceMin/DistanceMax ratio, not from the drawn
                // multiplier, so every object of a layer gets the same size; a min of 1 and a max
                // of 2 give 0.75.
                var scaling = Mathf.Lerp(0.5f, 1f, Rand.DistanceMin / Rand.DistanceMax);
                item.SetScale(scaling);
            }
        }

        private Vector3 GetSpawnPos()
        {
            Vector3[] corners = new Vector3[4];
            // Local corners come back as bottom-left, top-left, top-right and bottom-right, so
            // each case lerps along one edge.
            rt.GetLocalCorners(corners);

            var sideIndex = sides[UnityEngine.Random.Range(0, sides.Count)];

            Vector3 pos;
            switch (sideIndex)
            {
                case 0:
                    pos = Vector3.Lerp(corners[0], corners[1], UnityEngine.Random.Range(0f, 1f));
                    break;
                case 1:
                    pos = Vector3.Lerp(corners[1], corners[2], UnityEngine.Random.Range(0f, 1f));
                    break;
                case 2:
                    pos = Vector3.Lerp(corners[2], corners[3], UnityEngine.Random.Range(0f, 1f));
                    break;
                case 3:
                    pos = Vector3.Lerp(corners[3], corners[0], UnityEngine.Random.Range(0f, 1f));
                    break;
                default:
                    pos = Vector3.Lerp(corners[1], corners[2], UnityEngine.Random.Range(0f, 1f));
                    break;
            }

            return pos;
        }

        private float GetMaxDistanceForObjects()
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);

            // This is the distance from the layer's position to its bottom-left world corner; with
            // a centred pivot it is half the diagonal.
            return Vector3.Distance(rt.transform.position, corners[0]);
        }
    }
}
