namespace MeltaNix
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Spawns the waves of the selected mission (its ConfigMission rows), each once the one before
    /// is cleared, and shows the result when the last one is. A row's Position picks the spawn
    /// point (and a crawler's route, or a troll's where the scene has troll routes), its Speed the
    /// SpeedKind, and maxZombies (0 for none) caps the zombies alive at once.
    /// </summary>
    public class EnemySpawner : SingletonMono<EnemySpawner>
    {
        public Transform[] spawnPoints;

        private List<MissionWaveRecord> waves;

        /// <summary>
        /// Call after BattleManager.Init: reads the waves and counts their zombies.
        /// </summary>
        public void Init()
        {
            StopAllCoroutines();
            BattleManager battle = SingletonMono<BattleManager>.instance;
            waves = Singleton<ConfigManager>.instance.configMission.GetConfigByMission(battle.GetBattleConfig().missionID);
            foreach (MissionWaveRecord row in waves)
            {
                battle.totalZombie += row.Number;
            }
        }

        private void Spawn(MissionWaveRecord row)
        {
            ZombieBase zombie = SingletonMono<GameController>.instance.zombilePool.SpawnZombie(row.IDZombie, spawnPoints[row.Position].position);
            zombie.Init(row.IDZombie, 1f);
            AnimationKind kind = AnimationKind.Walk;
            RouteZombieController crawler = zombie as RouteZombieController;
            if (crawler != null)
            {
                crawler.SetRoute(row.Position);
                kind = AnimationKind.Crawl;
            }
            else if (zombie.zombieConfig.zombieType == (int) ZombieType.Troll && SingletonMono<RouteManager>.instance != null)
            {
                MovementRoute route = ((NormalZombieController) zombie).route = SingletonMono<RouteManager>.instance.GetRoute(row.Position);
                zombie.transform.position = route.GetPositionOnRoute(0f);
            }
            zombie.SetOriginalSpeed(Singleton<ConfigManager>.instance.configStepDistance.GetSpeed(zombie.zombieConfig.zombieType, kind, (SpeedKind) (int) row.Speed));
            zombie.StartAction(AppearType.None, zombie.transform.position);
            SingletonMono<BattleManager>.instance.aliveZombies.Add(zombie);
        }

        /// <summary>
        /// Stops when the battle ends otherwise (the player lost); waits while the revive offer
        /// is up.
        /// </summary>
        private IEnumerator SpawnWaves()
        {
            BattleManager battle = SingletonMono<BattleManager>.instance;
            GameController gc = SingletonMono<GameController>.instance;
            int lastWave = waves[waves.Count - 1].Wave;
            for (int wave = 1; wave <= lastWave; wave++)
            {
                foreach (MissionWaveRecord row in waves)
                {
                    for (int i = 0; row.Wave == wave && i < row.Number; i++)
                    {
                        yield return new WaitForSeconds(row.timeWaitingSpawn);
                        while (gc.isGameAskRevive || (row.maxZombies > 0 && battle.aliveZombies.Count >= row.maxZombies))
                        {
                            yield return null;
                        }
                        if (gc.isGameEnded)
                        {
                            yield break;
                        }
                        Spawn(row);
                    }
                }
                while (battle.aliveZombies.Count > 0 && !gc.isGameEnded)
                {
                    yield return null;
                }
                if (gc.isGameEnded)
                {
                    yield break;
                }
            }
            gc.isGameEnded = true;
            gc.IsWin = true;
            gc.trackingManager.EndMission(AnalyticsTracker.BattleResult.WON);
            yield return new WaitForSeconds(1f);
            SingletonMono<MainUIManager>.instance.Show<ResultPanel>(SingletonMono<MainUIManager>.instance.uiResultControl);
        }

        public void StartSpawn()
        {
            SingletonMono<GameController>.instance.trackingManager.StartMission();
            StartCoroutine(SpawnWaves());
        }
    }
}
